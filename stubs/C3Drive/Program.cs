// Stand-in for a C3 drive on the network, as the plug-in's PH_Netscan talks to it: answers the DDX
// identity request on UDP 127.0.0.1:44820 (reply: the device name from byte 34, ended by a NUL) and
// the ASCII read commands "o<object>,<index>" + CR on TCP 127.0.0.1:44822 (answer: the value + CR;
// "?" + CR for an object it does not hold). Binds loopback addresses only; runs until killed.
//
// Usage: mono C3Drive.exe [ip=127.0.0.X ...] [name=NAME] [o1,2=VALUE] [o1,3=VALUE] [o1,24=VALUE] [o860,1=VALUE] [o1,4=VALUE] ...
//   ip (loopback only, may be given several times; default 127.0.0.1): one drive at each address,
//   as on one network segment: an identity request reaching any of them is answered by each, from
//   its own address, and each answers TCP on its own address.
//   o1,2 + o1,3 (+ o1,24 when the order code starts with "C3M") make the order code, o860,1 the MAC
//   id, o1,4 the serial number. Names and values must not contain '@', ';' or control characters
//   (PH_Netscan splits on them).

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Seldelio.Valmemex.Stubs
{
    /// <summary>
    /// A C3 drive answering identity requests and ASCII object reads on loopback.
    /// </summary>
    public class C3Drive
    {
        #region Fields

        const int DdxPort = 44820;
        const int AsciiPort = 44822;
        const int NameOffset = 34;

        private string name = "C3 Drive";
        private List<IPAddress> addresses = new List<IPAddress>();
        private List<UdpClient> segment = new List<UdpClient>();
        private Dictionary<string, string> objects = new Dictionary<string, string>();

        #endregion Fields

        #region Main

        public static int Main(string[] args)
        {
            C3Drive drive = new C3Drive();
            drive.objects["1,2"] = "C3M150-D2";            // order code, first part
            drive.objects["1,3"] = "-T10-I10";              // order code, second part
            drive.objects["1,24"] = "-S0000";               // S-option (read for C3M order codes)
            drive.objects["860,1"] = "02-00-00-00-00-01";   // MAC id
            drive.objects["1,4"] = "0000001";               // serial number
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                string key = eq > 0 ? arg.Substring(0, eq) : "";
                string value = eq > 0 ? arg.Substring(eq + 1) : "";
                bool clean = value.IndexOfAny(new char[] { '@', ';' }) < 0;
                foreach (char c in value)
                    clean &= c >= 32 && c < 127;
                IPAddress ip;
                if (key == "ip" && IPAddress.TryParse(value, out ip) && IPAddress.IsLoopback(ip))
                    drive.addresses.Add(ip);
                else if (key == "name" && clean && value.Length > 0)
                    drive.name = value;
                else if (key.StartsWith("o") && key.Contains(",") && clean)
                    drive.objects[key.Substring(1)] = value;
                else
                {
                    Console.Error.WriteLine("bad argument: " + arg);
                    return 2;
                }
            }
            if (drive.addresses.Count == 0)
                drive.addresses.Add(IPAddress.Loopback);
            drive.Run();
            return 0;
        }

        #endregion Main

        #region Methods

        private void Run()
        {
            foreach (IPAddress address in addresses)
            {
                segment.Add(new UdpClient(new IPEndPoint(address, DdxPort)));
                TcpListener tcp = new TcpListener(address, AsciiPort);
                tcp.Start();
                Thread ascii = new Thread(() => AcceptClients(tcp));
                ascii.IsBackground = true;
                ascii.Start();
                Console.WriteLine("C3 drive \"" + name + "\" on UDP " + address + ":" + DdxPort + ", TCP " + address + ":" + AsciiPort);
            }
            for (int i = 1; i < segment.Count; i++)
            {
                UdpClient udp = segment[i];
                Thread identity = new Thread(() => AnswerIdentityRequests(udp));
                identity.IsBackground = true;
                identity.Start();
            }
            AnswerIdentityRequests(segment[0]);
        }

        /// <summary>
        /// Each identity request that reaches this drive is answered by every drive of the segment.
        /// </summary>
        private void AnswerIdentityRequests(UdpClient udp)
        {
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] request = udp.Receive(ref from);
                if (!IsIdentityRequest(request))
                    continue;
                byte[] reply = IdentityReply();
                foreach (UdpClient drive in segment)
                    drive.Send(reply, reply.Length, from);
                Console.WriteLine("identity request from " + from + " answered by " + segment.Count);
            }
        }

        /// <summary>
        /// The request PH_Netscan sends: a 2-byte length, "PH DDX", two zero bytes, command 0x020D.
        /// </summary>
        private static bool IsIdentityRequest(byte[] r)
        {
            return r.Length >= 12 && Encoding.ASCII.GetString(r, 2, 6) == "PH DDX" && r[10] == 0x02 && r[11] == 0x0D;
        }

        /// <summary>
        /// The same header with the answer length, zeros up to byte 34, the device name, a NUL
        /// (PH_Netscan reads the name from byte 34 up to the first control character).
        /// </summary>
        private byte[] IdentityReply()
        {
            byte[] reply = new byte[NameOffset + name.Length + 1];
            reply[0] = (byte)((reply.Length - 2) >> 8);
            reply[1] = (byte)(reply.Length - 2);
            Encoding.ASCII.GetBytes("PH DDX", 0, 6, reply, 2);
            reply[10] = 0x02;
            reply[11] = 0x0D;
            Encoding.ASCII.GetBytes(name, 0, name.Length, reply, NameOffset);
            return reply;
        }

        private void AcceptClients(TcpListener tcp)
        {
            while (true)
            {
                TcpClient client = tcp.AcceptTcpClient();
                Thread t = new Thread(() => Serve(client));
                t.IsBackground = true;
                t.Start();
            }
        }

        /// <summary>
        /// Answers each CR-ended command "o&lt;object&gt;,&lt;index&gt;" with the object's value and CR.
        /// </summary>
        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StringBuilder command = new StringBuilder();
                int b;
                while ((b = stream.ReadByte()) >= 0)
                {
                    if (b == '\n')
                        continue;
                    if (b != '\r')
                    {
                        command.Append((char)b);
                        continue;
                    }
                    string cmd = command.ToString();
                    command.Length = 0;
                    string value;
                    if (!(cmd.StartsWith("o") && objects.TryGetValue(cmd.Substring(1), out value)))
                        value = "?";
                    Console.WriteLine(cmd + " -> " + value);
                    byte[] answer = Encoding.ASCII.GetBytes(value + "\r");
                    stream.Write(answer, 0, answer.Length);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("connection ended: " + e.Message);
            }
            finally
            {
                client.Close();
            }
        }

        #endregion Methods
    }
}
