// Stand-in for a serial EIASCII (Eurotherm bisynch) instrument on the far end of the host's RS232
// cable, answering what Seldelio.Valmemex.Framework.EIASCII sends: identity II, version V0, the error
// code EE, parameter reads and writes (6X0 mnemonics, or *0 / #0 on 8X0 families), configuration
// commands !1 and !3. An unknown parameter is answered with EOT (read) or NAK (write), and the
// following EE read gives the reason. Framing and block check follow the host's EIASCII.cs.
//
// Usage: mono EiasciiInstrument.exe PORT [family=0690] [version=0102] [address=00] [TAG=VALUE ...]
//   PORT   the serial port (here one end of a socat pty pair; run with LD_PRELOAD=modemlines.so)
//   TAG    a parameter tag (decimal) the instrument knows; VALUE its wire text as the host writes it,
//          e.g. 1=12.5 (Real), 2=3. (Int), 3=>01 (Bool), 4='ABC (String)

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Text;

namespace Seldelio.Valmemex.Stubs
{
    /// <summary>
    /// An EIASCII instrument on a serial port; keeps its parameters in memory.
    /// </summary>
    public class EiasciiInstrument
    {
        #region Fields

        const byte STX = 2;
        const byte ETX = 3;
        const byte EOT = 4;
        const byte ENQ = 5;
        const byte ACK = 6;
        const byte NAK = 21;

        // Error codes as the host's GetErrorMessage compares them
        const string NoError = ">00C0";
        const string InvalidMnemonic = ">01C7";
        const string ChecksumError = ">02C2";
        const string AttemptWriteRO = ">05C8";
        const string InvalidData = ">07C8";

        private SerialPort port;
        private string family = "0690";
        private string version = "0102";
        private string address = "00";
        private bool is8X0;
        private Dictionary<uint, string> parameters = new Dictionary<uint, string>();
        private Dictionary<uint, string> savedParameters = new Dictionary<uint, string>();
        private string lastError = NoError;
        private bool configurationMode;
        private long selectedTag = -1;          // 8X0: the tag chosen by the last *0 write

        #endregion Fields

        #region Main

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: EiasciiInstrument.exe PORT [family=0690] [version=0102] [address=00] [TAG=VALUE ...]");
                return 2;
            }
            EiasciiInstrument instrument = new EiasciiInstrument();
            for (int i = 1; i < args.Length; i++)
            {
                int eq = args[i].IndexOf('=');
                if (eq < 1)
                {
                    Console.Error.WriteLine("bad argument: " + args[i]);
                    return 2;
                }
                string key = args[i].Substring(0, eq);
                string value = args[i].Substring(eq + 1);
                uint tag;
                if (key == "family")
                    instrument.family = value;
                else if (key == "version" && value.Length == 4)
                    instrument.version = value;
                else if (key == "address" && value.Length == 2)
                    instrument.address = value;
                else if (uint.TryParse(key, NumberStyles.None, CultureInfo.InvariantCulture, out tag))
                    instrument.parameters[tag] = value;
                else
                {
                    Console.Error.WriteLine("bad argument: " + args[i]);
                    return 2;
                }
            }
            if (instrument.parameters.Count == 0)
            {
                instrument.parameters[1] = "12.5";
                instrument.parameters[2] = "3.";
                instrument.parameters[3] = ">01";
                instrument.parameters[4] = "'EIASCII";
            }
            // The host switches to *0/#0 access for these families (EIASCII.GetModuleFamily)
            instrument.is8X0 = instrument.family == "0880" || instrument.family == "0890";
            instrument.Run(args[0]);
            return 0;
        }

        #endregion Main

        #region Methods

        /// <summary>
        /// Opens the port with the host's frame format (7 data bits, even parity, one stop bit) and
        /// answers requests until the process is killed.
        /// </summary>
        private void Run(string portName)
        {
            port = new SerialPort(portName, 9600, Parity.Even, 7, StopBits.One);
            port.ReadTimeout = 1000;    // the host's inter-character limit
            port.Open();
            Console.WriteLine("EIASCII instrument on " + portName + ": family " + family + ", version " + version + ", address " + address + ", " + parameters.Count + " parameters");
            while (true)
            {
                try
                {
                    if (port.ReadByte() == EOT)
                        HandleRequest();
                }
                catch (TimeoutException)
                {
                    // idle, or an incomplete request: wait for the next EOT
                }
            }
        }

        private byte Next()
        {
            return (byte)port.ReadByte();
        }

        /// <summary>
        /// After EOT: four address characters (each group/unit digit twice), then either
        /// mnemonic + ENQ (read) or STX, mnemonic, data, ETX, BCC (write).
        /// </summary>
        private void HandleRequest()
        {
            byte[] addr = new byte[] { Next(), Next(), Next(), Next() };
            bool forMe = addr[0] == address[0] && addr[1] == address[0] && addr[2] == address[1] && addr[3] == address[1];
            byte first = Next();
            if (first == STX)
            {
                string mnemonic = new string(new char[] { (char)Next(), (char)Next() });
                byte checksum = (byte)(mnemonic[0] ^ mnemonic[1]);
                StringBuilder data = new StringBuilder();
                byte b;
                while ((b = Next()) != ETX)
                {
                    if (b == EOT)
                        return;         // broken request; a new one starts
                    data.Append((char)b);
                    checksum ^= b;
                }
                checksum ^= ETX;
                byte bcc = Next();
                if (forMe)
                    Write(mnemonic, data.ToString(), bcc == checksum);
            }
            else
            {
                string mnemonic = new string(new char[] { (char)first, (char)Next() });
                if (Next() == ENQ && forMe)
                    Read(mnemonic);
            }
        }

        /// <summary>
        /// Answers a read with STX, mnemonic, data, ETX, BCC (XOR of everything after STX), or
        /// with EOT when the mnemonic is unknown.
        /// </summary>
        private void Read(string mnemonic)
        {
            string data = null;
            if (mnemonic == "II")
                data = ">" + family;
            else if (mnemonic == "V0")
                data = ">" + version;
            else if (mnemonic == "EE")
                data = lastError;
            else
            {
                long tag = is8X0 ? (mnemonic == "#0" ? selectedTag : -1) : FindTag(mnemonic);
                if (tag >= 0)
                    data = parameters[(uint)tag];
            }

            if (data == null)
            {
                lastError = InvalidMnemonic;
                Console.WriteLine("read " + mnemonic + " -> EOT (" + lastError + ")");
                port.Write(new byte[] { EOT }, 0, 1);
                return;
            }
            if (mnemonic != "EE")
                lastError = NoError;

            byte[] reply = new byte[data.Length + 5];
            reply[0] = STX;
            reply[1] = (byte)mnemonic[0];
            reply[2] = (byte)mnemonic[1];
            Encoding.ASCII.GetBytes(data, 0, data.Length, reply, 3);
            reply[reply.Length - 2] = ETX;
            byte bcc = 0;
            for (int i = 1; i < reply.Length - 1; i++)
                bcc ^= reply[i];
            reply[reply.Length - 1] = bcc;
            Console.WriteLine("read " + mnemonic + " -> " + data);
            port.Write(reply, 0, reply.Length);
        }

        /// <summary>
        /// Answers a write with ACK, or NAK with the reason kept for the next EE read.
        /// </summary>
        private void Write(string mnemonic, string data, bool checksumOk)
        {
            string error = null;
            if (!checksumOk)
                error = ChecksumError;
            else if (mnemonic == "II" || mnemonic == "V0" || mnemonic == "EE")
                error = AttemptWriteRO;
            else if (mnemonic == "!1")
            {
                if (data == ">5555")
                    configurationMode = true;
                else if (data == ">4444")
                    configurationMode = false;
                else if (data != ">DEAD")       // boot mode: nothing to load here
                    error = InvalidData;
            }
            else if (mnemonic == "!3")
            {
                if (data == ">0001")
                    savedParameters = new Dictionary<uint, string>(parameters);
                else
                    error = InvalidData;
            }
            else if (is8X0 && mnemonic == "*0")
            {
                uint tag;
                if (data.StartsWith(">") && uint.TryParse(data.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out tag) && parameters.ContainsKey(tag))
                    selectedTag = tag;
                else
                    error = InvalidMnemonic;
            }
            else
            {
                long tag = is8X0 ? (mnemonic == "#0" ? selectedTag : -1) : FindTag(mnemonic);
                if (tag >= 0)
                    parameters[(uint)tag] = data;
                else
                    error = InvalidMnemonic;
            }

            lastError = error ?? NoError;
            Console.WriteLine("write " + mnemonic + " " + data + " -> " + (error == null ? "ACK" : "NAK (" + error + ")") + (configurationMode ? " [configuration mode]" : ""));
            port.Write(new byte[] { error == null ? ACK : NAK }, 0, 1);
        }

        /// <summary>
        /// The known tag whose 6X0 mnemonic is the given one, or -1.
        /// </summary>
        private long FindTag(string mnemonic)
        {
            foreach (uint tag in parameters.Keys)
            {
                if (GetMnemonicFromTag(tag) == mnemonic)
                    return tag;
            }
            return -1;
        }

        /// <summary>
        /// The 6X0 mnemonic of a tag, as the host's EIASCII.GetMnemonicFromTag codes it: below 1296
        /// two base-36 digits (0-9, a-z), below 1972 'a'.. + 'A'.., above 'A'.. + 'a'...
        /// </summary>
        private static string GetMnemonicFromTag(uint tag)
        {
            const string base36 = "0123456789abcdefghijklmnopqrstuvwxyz";
            if (tag < 1296)
                return new string(new char[] { base36[(int)(tag / 36)], base36[(int)(tag % 36)] });
            if (tag < 1972)
                return new string(new char[] { (char)('a' + (tag - 1296) / 26), (char)('A' + (tag - 1296) % 26) });
            return new string(new char[] { (char)('A' + (tag - 1972) / 26), (char)('a' + (tag - 1972) % 26) });
        }

        #endregion Methods
    }
}
