namespace Seldelio.Valmemex.TelnoVan
{
    /// <summary>
    /// Ids of the C3 Manager's configuration strings (IPC_RdCFGStrValue / IPC_WrCFGStrValue). The
    /// C3 Manager stand-in (stubs/C3Mgr2HostControl) uses the same numbers.
    /// </summary>
    public enum CfgStrID
    {
        /// <summary>The common project folder of the C3 Manager.</summary>
        IPC_CFGSTR_ProjectPath = 1,
        /// <summary>The device type selected in the C3 Manager's project.</summary>
        IPC_GetSelectedDeviceType = 2
    }
}
