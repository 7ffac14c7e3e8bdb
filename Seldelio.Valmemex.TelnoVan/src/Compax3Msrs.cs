namespace Seldelio.Valmemex.TelnoVan
{
    /// <summary>
    /// Measurement ids read with IPC_RdCFGMsrValue. The C3 Manager stand-in
    /// (stubs/C3Mgr2HostControl) uses the same numbers.
    /// </summary>
    public enum Compax3Msrs
    {
        /// <summary>
        /// First of 251 slots (DdxIdentOk + RS485 address 0..250) holding the identification string
        /// of the drive found at that address by the group identification, as "order code;firmware;
        /// serial number".
        /// </summary>
        DdxIdentOk = 3000
    }
}
