using System;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using System.Text.RegularExpressions;

namespace Seldelio.Valmemex.TelnoVan
{
    public class PH_DeviceInfo
    {
        private string ip;
        private int port;
        private string devicename;
        private string ordercode;
        private string macid;
        private string serialno;
        public PH_DeviceInfo()
        {
            ip = String.Empty;
            port = 0;
            devicename = String.Empty;
            ordercode = String.Empty;
            macid = String.Empty;
            serialno = String.Empty;
        }

        public PH_DeviceInfo(string _ip, int _port, string _devicename)
        {
            ip = _ip;
            port = _port;
            devicename = _devicename;
            ordercode = String.Empty;
            macid = String.Empty;
            serialno = String.Empty;
        }

        public string Devicename
        {
            get { return devicename; }
            set { devicename = value; }
        }

        public string IP
        {
            get { return ip; }
            set { ip = value; }
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public string OrderCode
        {
            get { return ordercode; }
            set { ordercode = value; }
        }

        public string MacID
        {
            get { return macid; }
            set { macid = value; }
        }

        public string SerialNo
        {
            get { return serialno; }
            set { serialno = value; }
        }

        public string InfoStr
        {
            get { return ip + "@" + devicename + "@" + ordercode + "@" + macid; }
        }
    }

    public class PH_Netscan
    {
        static private PH_DeviceInfo[] IdentifiedDevices;
        static private int cntDevices;
        private byte[] ddxIDENTITYREQUEST = { 0x00, 0x0C, 0x50, 0x48, 0x20, 0x44, 0x44, 0x58,  // PH DDX
                                              0x00, 0x00, 0x02, 0x0D,                          // Identity Request
                                              0x00, 0x00, 0x00, 0x00 };
        static private UdpClient sendClient;
        static private volatile bool ThreadRunning;
        static PH_DeviceInfo[] c3Devices;
        static private System.Threading.Thread receiveThread;
        static private string IdentifiedIPs;
        private IPEndPoint SendIP;
        private IPAddress targetAddress = IPAddress.Broadcast;

        public PH_DeviceInfo[] FoundDevices
        {
            get { return IdentifiedDevices; }
        }
        public int CountDevices
        {
            get { return cntDevices; }
        }

        /// <summary>
        /// Address the identity request is sent to; the broadcast address unless set.
        /// </summary>
        public IPAddress TargetAddress
        {
            get { return targetAddress; }
            set { targetAddress = value; }
        }

        public PH_Netscan()
        {
            if (sendClient != null) sendClient.Close();
            sendClient = new UdpClient();
            ThreadRunning = false;
        }

        /// <summary>
        /// Tests if string is a valid IP-Adress
        /// </summary>
        /// <param name="IP">IP-Adress</param>
        /// <returns>bool</returns>
        public bool IsIP(string IP)
        {
            return Regex.IsMatch(IP, @"\b((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b");
        }

        /// <summary>
        /// Converts a IP-Adress to a long value
        /// </summary>
        /// <param name="ipAddress">IP-Adress</param>
        /// <returns>long</returns>
        public long IPToLong(string ipAddress)
        {
            IPAddress _ipAddress;
            if (IPAddress.TryParse(ipAddress, out _ipAddress))
                return (long)_ipAddress.GetAddressBytes()[0] << 24 | (long)_ipAddress.GetAddressBytes()[1] << 16 | (long)_ipAddress.GetAddressBytes()[2] << 8 | (long)_ipAddress.GetAddressBytes()[3];
            else
                return 0;
        }

        /// <summary>
        /// Sends a Identity Request to all C3
        /// </summary>
        public int DDX_SendIdentityRequest()
        {
            cntDevices = 0;
            IdentifiedIPs = String.Empty;

            DDX_StartReceiveThread();
            IdentifiedDevices = new PH_DeviceInfo[255];

            SendIP = new IPEndPoint(targetAddress, 44820);
            sendClient.Send(ddxIDENTITYREQUEST, 14, SendIP);
            System.Threading.Thread.Sleep(700);
            sendClient.Send(ddxIDENTITYREQUEST, 14, SendIP);
            System.Threading.Thread.Sleep(700);
            sendClient.Send(ddxIDENTITYREQUEST, 14, SendIP);
            System.Threading.Thread.Sleep(700);
            ThreadRunning = false;
            // The receive thread has ended before its list and count are read.
            receiveThread.Join();

            string[] devices = IdentifiedIPs.Split(';');
            int x = 0;
            PH_DeviceInfo temp;
            int j;
            long vergleichwert1, vergleichwert2;

            // Zählt vorhandene Geräte
            foreach (string device in devices)
            {
                string[] deviceinfo = device.Split('@');
                if (deviceinfo.Length < 2)
                    continue;
                if (IsIP(deviceinfo[0]))
                {
                    IdentifiedDevices[x] = new PH_DeviceInfo(deviceinfo[0], 44820, deviceinfo[1]);
                    x++;
                }
            }

            // sortieren der Values

            for (int i = 1; i < x; i++)
            {
                j = i;

                while (j > 0)
                {
                    vergleichwert1 = IPToLong(IdentifiedDevices[j].IP);
                    vergleichwert2 = IPToLong(IdentifiedDevices[j - 1].IP);
                    if (vergleichwert2 > vergleichwert1)
                    {
                        temp = IdentifiedDevices[j];
                        IdentifiedDevices[j] = IdentifiedDevices[j - 1];
                        IdentifiedDevices[j - 1] = temp;
                    }
                    j--;
                }
            }

            cntDevices = 0;

            for (int i = 0; i < IdentifiedDevices.Length; i++)
            {
                if (IdentifiedDevices[i] != null)
                {
                    TCP_GetC3DeviceInfo(ref IdentifiedDevices[i]);
                    cntDevices++;
                }
                else
                    break;
            }

            return cntDevices;
        }

        /// <summary>
        /// Starts the Data Receive Thread
        /// </summary>
        public void DDX_StartReceiveThread()
        {
            ThreadRunning = true;
            receiveThread = new System.Threading.Thread(ReceiveData);

            receiveThread.IsBackground = true;
            receiveThread.Start();
        }

        /// <summary>
        /// Thread for receiving DDX-Datagrams
        /// </summary>
        static private void ReceiveData()
        {
            IPEndPoint anyIP = new IPEndPoint(IPAddress.Any, 0);

            System.Diagnostics.Debug.WriteLine("START Receive Thread");
            while (ThreadRunning)
            {
                try
                {
                    if (sendClient.Available > 0)
                    {
                        byte[] received = sendClient.Receive(ref anyIP);
                        System.Diagnostics.Debug.WriteLine("data received from " + anyIP.Address.ToString() + ":" + anyIP.Port.ToString());
                        if (!IdentifiedIPs.Contains(anyIP.Address.ToString() + "@"))
                        {
                            IdentifiedIPs += ";" + anyIP.Address.ToString();
                            try
                            {
                                 IdentifiedIPs += "@"+ ByteArrToStr(received,34);
                            }
                            catch
                            { }
                            cntDevices++;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex.ToString());
                }
            }
            System.Diagnostics.Debug.WriteLine("END Receive Thread");
        }

        static public byte[] StrToByteArrCR(string str)           // byte array that ends with CR
        {
            int len = str.Length;
            byte[] result = new byte[len + 1];
            int i = 0;
            foreach (char c in str)
            {
                result[i] = (byte)c;
                i++;
            }
            result[len] = 0x0d;

            return result;
        }

        static public string ByteArrToStr(byte[] arr, int start)   // convert byte array to string until CR
        {
            string val = string.Empty;
            char c;
            for (int i = start; i < arr.Length; i++)
            {
                c = (char)arr[i];
                if (c >= 32)
                    val += c.ToString();
                else
                    return val;
            }
            return val;
        }
        public bool TCP_GetC3DeviceInfo(ref PH_DeviceInfo di)
        {
            Socket clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPAddress ip = IPAddress.Parse(di.IP);
            clientSocket.ReceiveTimeout = 1000;
            clientSocket.SendTimeout = 1000;
            IAsyncResult result = clientSocket.BeginConnect(ip, 44822, null, null);

            bool success = result.AsyncWaitHandle.WaitOne(1000, true);
            if (!success)
            {
                clientSocket.Close();
                di.OrderCode = "Couldn't retrieve info from device";
                return false;
            }

            string cmd = "o1,2";                           // get order code
            string resp;
            byte[] sendbuf = StrToByteArrCR(cmd);
            byte[] recbuf = new byte[300];
            // A device that refuses the connection or does not answer in time is listed without
            // its info; the scan goes on with the next one.
            try
            {
#if DEBUG
                System.Diagnostics.Debug.WriteLine(cmd + " -> C3 (OrderCode 1)");
#endif
                clientSocket.Send(sendbuf);
                clientSocket.Receive(recbuf);
                resp = ByteArrToStr(recbuf, 0);
                cmd = "o1,3";
#if DEBUG
                System.Diagnostics.Debug.WriteLine(cmd + " -> C3 (OrderCode 2)");
#endif
                clientSocket.Send(StrToByteArrCR(cmd));
                clientSocket.Receive(recbuf);
                resp += ByteArrToStr(recbuf, 0);

                if (resp.StartsWith("C3M"))
                {
                    cmd = "o1,24";                  // get s-option
#if DEBUG
                    System.Diagnostics.Debug.WriteLine(cmd + " -> C3 (S-Option)");
#endif
                    clientSocket.Send(StrToByteArrCR(cmd));
                    clientSocket.Receive(recbuf);
                    resp += ByteArrToStr(recbuf, 0);
                }

                cmd = "o860,1";
#if DEBUG
                System.Diagnostics.Debug.WriteLine(cmd + " -> C3 (MacID)");
#endif
                clientSocket.Send(StrToByteArrCR(cmd));
                clientSocket.Receive(recbuf);
                di.MacID = ByteArrToStr(recbuf, 0);
                di.OrderCode = resp;

                cmd = "o1,4";
                System.Diagnostics.Debug.WriteLine(cmd + " -> C3 (SerialNo)");
                clientSocket.Send(StrToByteArrCR(cmd));
                clientSocket.Receive(recbuf);
                di.SerialNo = ByteArrToStr(recbuf, 0);
            }
            catch (SocketException)
            {
                clientSocket.Close();
                di.OrderCode = "Couldn't retrieve info from device";
                return false;
            }

            clientSocket.Close();

            return true;
        }
    }
}
