using System;

namespace Seldelio.Valmemex.TelnoVan {
    /// <summary>
    /// The communication settings of a C3 device, as kept in [COM] of DeviceSettings.INI and
    /// handed to the C3 Manager. CommMode: 1 serial, 2 modem, 3 TCP/IP.
    /// </summary>
    public struct C3MGR_Settings {
        /// <summary>
        /// Smallest timeout (ms) the C3 Manager accepts.
        /// </summary>
        public const uint MinKomTimeout = 100;

        public int CommMode;
        public int KomComPortNo;
        public int KomDeviceAdr;
        public int KomUseGateWay;
        public uint KomTimeOut;
        public string TCP_IpAdr;
        public int TCP_Port;

        public C3MGR_Settings(uint komTimeOut) {
            CommMode = 0;
            KomComPortNo = 0;
            KomDeviceAdr = 0;
            KomUseGateWay = 0;
            KomTimeOut = komTimeOut;
            TCP_IpAdr = "";
            TCP_Port = 0;
            }

        public bool KOM_IsEthernetTCPMode {
            get {
                return CommMode == 3;
                }
            }

        /// <summary>
        /// Sets the timeout from the dialog's text: at least the minimum, and a multiple of 10.
        /// Text that is not a number leaves the timeout as it is.
        /// </summary>
        public void Set_KomTimeout(string text) {
            uint value;
            if (!uint.TryParse(text, out value))
                return;
            if (value < MinKomTimeout)
                value = MinKomTimeout;
            KomTimeOut = value - value % 10;
            }
        }
    }
