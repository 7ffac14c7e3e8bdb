namespace Seldelio.Valmemex.TelnoVan
{
    /// <summary>
    /// SYSCONST row ids of the plug-in's database.
    /// </summary>
    public enum SystemConstID
    {
        /// <summary>The IP address a device gets before the C3 Manager reports one.</summary>
        DefaultIpAdr = 2002,
        /// <summary>The address the TCP scan sends its identity request to (the broadcast address without this row).</summary>
        NetScanTargetAdr = 2003
    }
}
