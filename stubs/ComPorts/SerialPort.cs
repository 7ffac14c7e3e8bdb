// Stands in, off Windows only, for the Windows serial port names (COM1, COM2, ...) with which the C3
// plug-in uses System.IO.Ports.SerialPort: GetPortNames, and Open/Close to see that a port is free.
// Mono names ports by their device files, so "COM3" is never listed nor opened. As Wine does, COMn
// is the device that the link ~/.valmemex/dosdevices/comn points at, else /dev/ttyS(n-1); the real
// port is opened. Compiled into the plug-in by ComPorts.targets, in the plug-in's namespace, where
// the plug-in's code finds it before System.IO.Ports.SerialPort; the C3 Manager stand-in and the
// host's change-all dialog (frmC3_Comm), where it is compiled in too, list the same ports.
using System;
using System.Collections.Generic;
using System.IO;

namespace Seldelio.Valmemex.TelnoVan
{
    /// <summary>
    /// A serial port named the Windows way.
    /// </summary>
    internal class SerialPort
    {
        private const int MaxPorts = 256;
        private readonly System.IO.Ports.SerialPort port;

        public SerialPort(string portName)
        {
            port = new System.IO.Ports.SerialPort(DevicePath(portName));
        }

        /// <summary>
        /// COMn for each n from 1 to 256 whose device exists.
        /// </summary>
        public static string[] GetPortNames()
        {
            List<string> names = new List<string>();
            for (int n = 1; n <= MaxPorts; n++)
            {
                if (File.Exists(DevicePath("COM" + n)))
                    names.Add("COM" + n);
            }
            return names.ToArray();
        }

        /// <summary>
        /// The device file of COMn; a name that is not COMn is taken as a device file.
        /// </summary>
        private static string DevicePath(string portName)
        {
            int n;
            if (!portName.StartsWith("COM") || !int.TryParse(portName.Substring(3), out n) || n < 1)
                return portName;
            string link = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".valmemex/dosdevices/com" + n);
            return File.Exists(link) ? link : "/dev/ttyS" + (n - 1);
        }

        public void Open()
        {
            port.Open();
        }

        public void Close()
        {
            port.Close();
        }
    }
}
