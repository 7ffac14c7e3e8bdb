namespace Seldelio.Valmemex.TelnoVan
{
    /// <summary>
    /// Ids of IPC_GetSystemInfo: the communication settings the C3 Manager instance is using. The C3
    /// Manager stand-in (stubs/C3Mgr2HostControl) uses the same numbers.
    /// </summary>
    public enum IPC_GetSystemInfoID
    {
        /// <summary>COM port number.</summary>
        IPC_GetComportNo = 1,
        /// <summary>RS485 address of the drive.</summary>
        IPC_GetC3DeviceNo = 2,
        /// <summary>Communication mode: 1 serial, 2 modem, 3 TCP.</summary>
        IPC_GetCommMode = 3,
        /// <summary>IP address of the drive.</summary>
        IPC_GetC3IpAdr = 4,
        /// <summary>TCP port of the drive.</summary>
        IPC_GetTcpPort = 5
    }
}
