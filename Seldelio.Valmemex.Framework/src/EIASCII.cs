using System;
using System.Globalization;
using System.Text;

namespace Seldelio.Valmemex.Framework
{

    /// <summary>
    /// A communications protocol from Eurotherm International
    /// </summary>
    public class EIASCII : ProtocolAbstract
    {
        // The strings which make up the protocol
        static byte STX = 2;
        static byte ETX = 3;
        static byte EOT = 4;
        static byte ENQ = 5;
        static byte ACK = 6;
        static byte NAK = 21;

        static byte[] ServicePort = new byte[] { (byte)'0', (byte)'0' };
        static byte[] MnemonicInfo = new byte[] { (byte)'I', (byte)'I' };     // Represents really I followed by Identity ('i')
        static byte[] MnemonicError = new byte[] { (byte)'E', (byte)'E' };     // Represents really E followed by Error Byte ('e')
        static byte[] MnemonicVersion = new byte[] { (byte)'V', (byte)'0' };     // Represents really V followed by version byte ('v')
        static byte[] MnemonicHash = new byte[] { (byte)'#', (byte)'0' };     // Represents really '#' followed by Data toggle ('0')
        static byte[] MnemonicStar = new byte[] { (byte)'*', (byte)'0' };     // Represents really '*' followed by Parameter selection toggle ('0')
        static byte[] MnemonicCommand = new byte[] { (byte)'!', (byte)'1' };     // Represents really '!' followed by command argument ('1')
        static byte[] MnemonicState = new byte[] { (byte)'!', (byte)'2' };     // Represents really '!' followed by state argument ('2')
        static byte[] MnemonicSaveCmd = new byte[] { (byte)'!', (byte)'3' };     // Represents really '!' followed by save argument ('3')

        private ReadParameterHandler readParameterHandler;
        private WriteParameterHandler writeParameterHandler;

        private ReadParameterHandler readParameterHandler8X0;
        private WriteParameterHandler writeParameterHandler8X0;

        private ReadParameterHandler readParameterHandler6X0;
        private WriteParameterHandler writeParameterHandler6X0;

        private static CultureInfo EnUsCI = new CultureInfo("en-US");
        private static NumberFormatInfo EnUsNFI = EnUsCI.NumberFormat;

        // The strings used to indicate the error
        const int TEXT_MSG_ErrorSend_ID = 150;
        const string TEXT_MSG_ErrorSend = "Failed to send data.";

        const int TEXT_MSG_ErrorNoCharacters_ID = 151;
        const string TEXT_MSG_ErrorNoCharacters = "No characters received.";

        const int TEXT_MSG_ErrorReadEE_ID = 152;
        const string TEXT_MSG_ErrorReadEE = "Error reading EE.";

        const int TEXT_MSG_ErrorReport_ID = 153;
        const string TEXT_MSG_ErrorReport = "Error reported:";

        const int TEXT_MSG_ErrorSTX_ID = 154;
        const string TEXT_MSG_ErrorSTX = "Error Not STX.";

        const int TEXT_MSG_Timeout_ID = 155;
        const string TEXT_MSG_Timeout = "Timeout while reading.";

        const int TEXT_MSG_TooMuchData_ID = 156;
        const string TEXT_MSG_TooMuchData = "Too much data.";

        const int TEXT_MSG_NoChecksum_ID = 157;
        const string TEXT_MSG_NoChecksum = "No Checksum received.";

        const int TEXT_MSG_MnemonicError_ID = 158;
        const string TEXT_MSG_MnemonicError = "Mnemonic error.";

        const int TEXT_MSG_NoPayload_ID = 159;
        const string TEXT_MSG_NoPayload = "Message does not contain payload.";

        const int TEXT_MSG_ErrorACKNAK_ID = 160;
        const string TEXT_MSG_ErrorACKNAK = "Error not ACK nor NAK.";

        const int TEXT_MSG_Unknown_ID = 161;
        const string TEXT_MSG_Unknown = "Unknown";

        const int TEXT_MSG_NoError_ID = 162;
        const string TEXT_MSG_NoError = "No Error";

        const int TEXT_MSG_InvalidMnemonic_ID = 163;
        const string TEXT_MSG_InvalidMnemonic = "Invalid Mnemonic";

        const int TEXT_MSG_ChecksumError_ID = 164;
        const string TEXT_MSG_ChecksumError = "Checksum (BCC) Error";

        const int TEXT_MSG_AttemptReadWO_ID = 165;
        const string TEXT_MSG_AttemptReadWO = "Attempt to read from a write-only parameter";

        const int TEXT_MSG_AttemptWriteRO_ID = 166;
        const string TEXT_MSG_AttemptWriteRO = "Attempt to write to a read-only parameter";

        const int TEXT_MSG_InvalidData_ID = 167;
        const string TEXT_MSG_InvalidData = "Invalid Data (Encoding Error)";

        const int TEXT_MSG_DataOutOfRange_ID = 168;
        const string TEXT_MSG_DataOutOfRange = "Data out of range";

        private ASCIIEncoding encoding = new ASCIIEncoding();

        /// <summary>
        /// 10000 * 10000 = 100,000,000 ticks, so the wait for the first byte of a reply, and for
        /// the checksum byte, is 10 seconds.
        /// </summary>
        private TimeSpan responseTimeOut = new TimeSpan(10000 * 10000); // tick = 100 ns   (10,000,000 ticks per Sec)

        /// <summary>
        /// 100 * 100000 = 10,000,000 ticks, so each byte after STX must arrive within 1 second of
        /// the previous one or the read fails.
        /// </summary>
        private TimeSpan interCharTimeOut = new TimeSpan(100 * 100000); // tick = 100 ns 

        #region Constructor

        /// <summary>
        /// Provides a constructor
        /// </summary>
        public EIASCII()
        {
            // Create the reference to the member functions which support 8X0
            readParameterHandler8X0 = new ReadParameterHandler(this.ReadParameter8X0);
            writeParameterHandler8X0 = new WriteParameterHandler(this.WriteParameter8X0);

            // Create the reference to the member functions which support 6X0
            readParameterHandler6X0 = new ReadParameterHandler(this.ReadParameter6X0);
            writeParameterHandler6X0 = new WriteParameterHandler(this.WriteParameter6X0);

            // Assume device is old to begin with
            readParameterHandler = readParameterHandler6X0;
            writeParameterHandler = writeParameterHandler6X0;
        }

        #endregion


        #region Static Methods

        /// <summary>
        /// Gets the 2 byte mnemonic that represents the passed in tag
        /// </summary>
        /// <param name="tag">The tag to get the mnemonic for</param>
        /// <returns>An array of 2 bytes that represent the mnemonic</returns>
        private static byte[] GetMnemonicFromTag(uint tag)
        {
            byte[] mnemonic = new byte[2];
            uint idigit;

            // Represents the first three digits encoded in base 36, the next two encoded in base 26. (Exact codings follow)
            if (tag < 1296)
            {
                // 1 through 0 for zero through 9 (or sometimes a through j for zero through nine)
                idigit = tag / 36;

                if (idigit > 9)
                {
                    mnemonic[0] = (byte)('a' + (idigit - 10));
                }
                else
                {
                    mnemonic[0] = (byte)('0' + idigit);
                }

                idigit = tag - (idigit * 36);

                if (idigit > 9)
                {
                    mnemonic[1] = (byte)('a' + (idigit - 10));
                }
                else
                {
                    mnemonic[1] = (byte)('0' + idigit);
                }
            }
            else if (tag < 1972)
            {
                // Example: tag 1300 gives lowertag 4, 4 / 26 = 0 for 'a', remainder 4 for 'E', so
                // "aE".
                uint lowertag = tag - 1296;

                // A though Z
                idigit = lowertag / 26;
                mnemonic[0] = (byte)('a' + idigit);

                idigit = lowertag - (idigit * 26);
                mnemonic[1] = (byte)('A' + idigit);
            }
            else
            {
                // Example: tag 2000 gives uppertag 28, 28 / 26 = 1 for 'B', remainder 2 for 'c',
                // so "Bc".
                uint uppertag = tag - 1972;

                // a through z
                idigit = uppertag / 26;
                mnemonic[0] = (byte)('A' + idigit);

                idigit = uppertag - (idigit * 26);
                mnemonic[1] = (byte)('a' + idigit);
            }

            return mnemonic;
        }

        #endregion

        #region Private Functions

        private uint ReadByte(out byte datum,
            System.TimeSpan timeout)
        {
            datum = 0;
            DateTime startedTrying = DateTime.Now;
            byte[] buffer = new byte[1];

            // Try while hardware reports sucessful and timeout not passed
            do
            {
                // Get a character
                int read = this.Transport.Read(buffer, 1);
                if (read > 0)
                {
                    datum = buffer[0];
                    return 1; // indicates success
                }
            } while (DateTime.Now - startedTrying < timeout);

            return 0; // indicates failure
        }

        private string GetErrorMessage(byte[] errorCode)
        {
            // The code is compared as raw text, including the leading '>', so any reply not listed
            // below yields the Unknown message.
            string errorCodeResult = encoding.GetString(errorCode);

            string returnMessage = PluginManager.GetMSGText(TEXT_MSG_Unknown_ID, TEXT_MSG_Unknown);

            if (errorCodeResult == ">00C0")
            {
                returnMessage = PluginManager.GetMSGText(TEXT_MSG_NoError_ID, TEXT_MSG_NoError);
            }
            else if (errorCodeResult == ">01C7")
            {
                returnMessage = PluginManager.GetMSGText(TEXT_MSG_InvalidMnemonic_ID, TEXT_MSG_InvalidMnemonic);
            }
            else if (errorCodeResult == ">02C2")
            {
                returnMessage = PluginManager.GetMSGText(TEXT_MSG_ChecksumError_ID, TEXT_MSG_ChecksumError);
            }
            else if (errorCodeResult == ">04C8")
            {
                returnMessage = PluginManager.GetMSGText(TEXT_MSG_AttemptReadWO_ID, TEXT_MSG_AttemptReadWO);
            }
            else if (errorCodeResult == ">05C8")
            {
                returnMessage = PluginManager.GetMSGText(TEXT_MSG_AttemptWriteRO_ID, TEXT_MSG_AttemptWriteRO);
            }
            else if (errorCodeResult == ">07C8")
            {
                returnMessage = PluginManager.GetMSGText(TEXT_MSG_InvalidData_ID, TEXT_MSG_InvalidData);
            }
            else if (errorCodeResult == ">08C8")
            {
                returnMessage = PluginManager.GetMSGText(TEXT_MSG_DataOutOfRange_ID, TEXT_MSG_DataOutOfRange);
            }

            return returnMessage;
        }
        /// <summary>
        /// Reads data from the module
        /// </summary>
        /// <param name="mnemonic">The mnemonic to read from the module</param>
        /// <param name="Serviceport">The service port address</param>
        private byte[] ReadMnemonic(byte[] mnemonic, byte[] Serviceport)
        {
            int sendLength = 8;

            byte[] toSend = new byte[sendLength];

            int sendIndex = 0;
            toSend[sendIndex++] = EOT;
            // Each address character is sent twice, as the protocol frames the unit address,
            // giving EOT, 0, 0, 0, 0 for ServicePort.
            toSend[sendIndex++] = Serviceport[0];
            toSend[sendIndex++] = Serviceport[0];
            toSend[sendIndex++] = Serviceport[1];
            toSend[sendIndex++] = Serviceport[1];
            toSend[sendIndex++] = mnemonic[0];
            toSend[sendIndex++] = mnemonic[1];

            toSend[sendIndex++] = ENQ;

            // Write the request out
            if (this.Transport.Write(toSend, sendLength) < sendLength)
            {
                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_ErrorSend_ID, TEXT_MSG_ErrorSend));
            }

            // Read the first character
            byte firstCharacter;
            uint result = ReadByte(out firstCharacter, this.responseTimeOut);
            if (result == 0)      // Indicates failure or timeout
            {
                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_ErrorNoCharacters_ID, TEXT_MSG_ErrorNoCharacters));
            }

            if (firstCharacter == EOT)     // Indicates an error
            {
                Boolean isEECommand;
                if (mnemonic[0] == MnemonicError[0] && mnemonic[1] == MnemonicError[1])
                {
                    isEECommand = true;
                }
                else
                {
                    isEECommand = false;
                }

                // Check for re-entrant error
                if (isEECommand == true)
                {
                    throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_ErrorReadEE_ID, TEXT_MSG_ErrorReadEE));

                }

                // The error code is fetched with a second request before throwing, so the unit's
                // reason can appear in the message.
                byte[] errorCode = ReadMnemonic(MnemonicError, ServicePort);
                string errorCodeResult = GetErrorMessage(errorCode);

                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_ErrorReport_ID, TEXT_MSG_ErrorReport) + " '" + errorCodeResult + "'.");
            }

            // Error if not STX
            if (firstCharacter != STX)
            {
                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_ErrorSTX_ID, TEXT_MSG_ErrorSTX));
            }

            // Read the rest of the message
            byte ch = 0;
            int payloadLength = 50;
            byte[] payload = new byte[payloadLength];

            byte checksum = 0;

            int index = 0;
            do
            {
                // Get a character
                result = ReadByte(out ch, this.interCharTimeOut);
                if (result == 0)      // Indicates failure or timeout
                {
                    throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_Timeout_ID, TEXT_MSG_Timeout));
                }

                // Update the checksum and add the byte to the buffer
                checksum ^= ch;
                payload[index++] = ch;

                // The check comes after the store, so at most 49 bytes including ETX are accepted
                // and the buffer never overflows.
                if (index == payloadLength)
                {
                    throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_TooMuchData_ID, TEXT_MSG_TooMuchData));
                }

            } while (ch != ETX);

            // Read the checksum
            result = ReadByte(out ch, this.responseTimeOut);
            if (result == 0)      // Indicates failure or timeout
            {
                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_NoChecksum_ID, TEXT_MSG_NoChecksum));
            }

            // Compare the checksums - return an error if these fail
            if (checksum != ch)
            {
                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_ChecksumError_ID, TEXT_MSG_ChecksumError));
            }

            // Check that the correct mnemonic was returned (they mis-echo when they fail)
            if (mnemonic[0] != payload[0] || mnemonic[1] != payload[1])
            {
                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_MnemonicError_ID, TEXT_MSG_MnemonicError));
            }

            // Strip the 2 byte mnemonic (removes ETX check and mnemonic)
            int messageLength = index - 3;

            // Check that there is more data
            if (messageLength < 1)
            {
                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_NoPayload_ID, TEXT_MSG_NoPayload));
            }

            // Create and return the response
            byte[] response = new byte[messageLength];
            for (int i = 0; i < messageLength; i++)
            {
                response[i] = payload[i + 2];
            }

            return response;
        }

        /// <summary>
        /// Writes data to the module
        /// </summary>
        /// <param name="mnemonic">The mnemonic to send to the module</param>
        /// <param name="data">The data to send to the module</param>
        private void WriteMnemonic(byte[] mnemonic, byte[] data, byte[] Serviceport)
        {
            // Create the data to send
            int sendLength = 2 + 2 + 2 + data.Length + 4;

            byte[] toSend = new byte[sendLength];

            int sendIndex = 0;
            toSend[sendIndex++] = EOT;
            toSend[sendIndex++] = Serviceport[0];
            toSend[sendIndex++] = Serviceport[0];
            toSend[sendIndex++] = Serviceport[1];
            toSend[sendIndex++] = Serviceport[1];
            toSend[sendIndex++] = STX;              // STX
            toSend[sendIndex++] = mnemonic[0];      // Mnemonic byte 1
            toSend[sendIndex++] = mnemonic[1];      // Mnemonic byte 2

            // Set initial checksum
            uint checksum = ETX;
            checksum ^= mnemonic[0];
            checksum ^= mnemonic[1];

            // Add the data to be sent
            for (int i = 0; i < data.Length; i++)
            {
                toSend[sendIndex++] = data[i];         // Data
                checksum = checksum ^ data[i];
            }

            toSend[sendIndex++] = ETX;              // ETX
            // Only the low 8 bits of the checksum are sent; every term is a byte, so nothing is
            // lost.
            toSend[sendIndex] = (byte)checksum;     // Finally, the checksum (BCC)

            // Write the data out
            if (this.Transport.Write(toSend, sendLength) < sendLength)
            {
                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_ErrorSend_ID, TEXT_MSG_ErrorSend));
            }

            byte ack;
            uint success = ReadByte(out ack, this.responseTimeOut);
            if (success == 0)
            {
                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_ErrorNoCharacters_ID, TEXT_MSG_ErrorNoCharacters));
            }

            // A NAK triggers a separate read of the error mnemonic, so the exception carries the
            // unit's own error code.
            if (ack == NAK)
            {
                byte[] errorCode = ReadMnemonic(MnemonicError, ServicePort);
                string errorCodeResult = GetErrorMessage(errorCode);

                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_ErrorReport_ID, TEXT_MSG_ErrorReport) + " '" + errorCodeResult + "'.");
            }

            // Throw an error if this is not an ACK
            if (ack != ACK)
            {
                throw new ProtocolException(PluginManager.GetMSGText(TEXT_MSG_ErrorACKNAK_ID, TEXT_MSG_ErrorACKNAK));
            }
        }

        private string ConvertBytesToString(byte[] data, ParameterType parameterType)
        {
            // Each type strips the marker that ConvertStringToBytes adds for it: the trailing '.'
            // for Int, Enum, Pref, Input and Output, and the leading character for Word and
            // String.
            string dataValue = encoding.GetString(data);
            int dataLength = dataValue.Length;
            string result;

            switch (parameterType)
            {
                case ParameterType.Real:
                    result = dataValue;
                    break;
                case ParameterType.Bool:
                    // Any reply other than ">00" counts as true.
                    if (dataValue == ">00")
                    {
                        result = "0";
                    }
                    else
                    {
                        result = "1";
                    }
                    break;
                case ParameterType.Int:
                    // An empty reply has length 0, so this Remove would throw; ReadMnemonic never
                    // returns an empty payload, though.
                    result = dataValue.Remove(dataLength - 1, 1);
                    break;
                case ParameterType.Enum:
                    result = dataValue.Remove(dataLength - 1, 1);
                    break;
                case ParameterType.Word:
                    result = dataValue.Remove(0, 1);
                    break;
                case ParameterType.Pref:
                    result = dataValue.Remove(dataLength - 1, 1);
                    break;
                case ParameterType.Input:
                    result = dataValue.Remove(dataLength - 1, 1);
                    break;
                case ParameterType.Output:
                    result = dataValue.Remove(dataLength - 1, 1);
                    break;
                case ParameterType.String:
                    result = dataValue.Remove(0, 1);
                    break;
                default:
                    result = "";
                    break;
            }

            return result;
        }

        private byte[] ConvertStringToBytes(ParameterType parameterType, string value)
        {
            string dataToSend;

            switch (parameterType)
            {
                case ParameterType.Real:
                    dataToSend = value;
                    break;
                case ParameterType.Bool:
                    // Only the exact string "0" writes false; every other value writes ">01".
                    if (value == "0")
                    {
                        dataToSend = ">00";
                    }
                    else
                    {
                        dataToSend = ">01";
                    }
                    break;
                case ParameterType.Int:
                    dataToSend = value + ".";
                    break;
                case ParameterType.Enum:
                    dataToSend = value + ".";
                    break;
                case ParameterType.Word:
                    dataToSend = ">" + value;
                    break;
                case ParameterType.Pref:
                    dataToSend = value + ".";
                    break;
                case ParameterType.Input:
                    dataToSend = value + ".";
                    break;
                case ParameterType.Output:
                    dataToSend = value + ".";
                    break;
                case ParameterType.String:
                    dataToSend = "'" + value;
                    break;
                default:
                    dataToSend = "";
                    break;
            }

            return encoding.GetBytes(dataToSend);
        }

        private string ReadParameter6X0(uint tag, ParameterType parameterType)
        {
            byte[] mnemonicBytes = GetMnemonicFromTag(tag);

            byte[] dataReceived = ReadMnemonic(mnemonicBytes, ServicePort);

            return ConvertBytesToString(dataReceived, parameterType);
        }

        private void WriteParameter6X0(uint tag, ParameterType parameterType, string value)
        {
            byte[] mnemonicBytes = GetMnemonicFromTag(tag);

            byte[] dataToSend = ConvertStringToBytes(parameterType, value);

            WriteMnemonic(mnemonicBytes, dataToSend, ServicePort);
        }


        private string ReadParameter8X0(uint tag, ParameterType parameterType)
        {
            string dataToSend;

            // The tag goes as uppercase hex after '>', with the invariant culture format; for
            // example 300 becomes ">12C".
            dataToSend = String.Format(EnUsNFI, ">{0:X}", tag);
            byte[] bytesToSend = encoding.GetBytes(dataToSend);

            // On 8X0 units the tag is selected first by a write to '*0', then the value moves
            // through '#0'; the two requests must stay in this order.
            WriteMnemonic(MnemonicStar, bytesToSend, ServicePort);

            byte[] dataReceived = ReadMnemonic(MnemonicHash, ServicePort);

            return ConvertBytesToString(dataReceived, parameterType);
        }

        private void WriteParameter8X0(uint tag, ParameterType parameterType, string value)
        {
            string dataToSend;

            dataToSend = String.Format(EnUsNFI, ">{0:X}", tag);
            byte[] bytesToSend1 = encoding.GetBytes(dataToSend);

            WriteMnemonic(MnemonicStar, bytesToSend1, ServicePort);

            byte[] bytesToSend2 = ConvertStringToBytes(parameterType, value);

            WriteMnemonic(MnemonicHash, bytesToSend2, ServicePort);
        }

        private string GetModuleFamily()
        {
            byte[] moduleData = ReadMnemonic(MnemonicInfo, ServicePort);
            string moduleDataString = encoding.GetString(moduleData);
            string result = moduleDataString.Remove(0, 1);

            if (result == "0590")
            {
                result = "590";
            }
            else if (result == "0650")
            {
                result = "650";
            }
            else if (result == "1650")
            {
                result = "650V";
            }
            else if (result == "2650")
            {
                result = "650V";
            }
            else if (result == "0690")
            {
                result = "690";
            }
            else if (result == "0880")
            {
                result = "880";
            }
            else if (result == "0890")
            {
                result = "890";
            }

            // Configure handlers for 8X0/6X0
            if (result == "890" || result == "880")
            {
                readParameterHandler = readParameterHandler8X0;
                writeParameterHandler = writeParameterHandler8X0;
            }
            else
            {
                readParameterHandler = readParameterHandler6X0;
                writeParameterHandler = writeParameterHandler6X0;
            }

            return result;
        }

        private string GetModuleVersion()
        {
            byte[] moduleData = ReadMnemonic(MnemonicVersion, ServicePort);
            string moduleDataString = encoding.GetString(moduleData);

            // The version reply is read as characters 1-2 for the version and 3-4 for the
            // revision, after the leading marker; parsing drops leading zeros.
            return (Int32.Parse(moduleDataString.Substring(1, 2), EnUsNFI)).ToString(EnUsNFI);
        }

        private string GetModuleRevision()
        {
            // Revision sends its own request instead of reusing the version reply, so each call is
            // a separate round trip.
            byte[] moduleData = ReadMnemonic(MnemonicVersion, ServicePort);
            string moduleDataString = encoding.GetString(moduleData);

            return (Int32.Parse(moduleDataString.Substring(3, 2), EnUsNFI)).ToString(EnUsNFI);
        }

        private void EnterConfigurationMode()
        {
            byte[] dataToSend = encoding.GetBytes(">5555");

            WriteMnemonic(MnemonicCommand, dataToSend, ServicePort);
        }

        private void ExitConfigurationMode()
        {
            byte[] dataToSend = encoding.GetBytes(">4444");

            WriteMnemonic(MnemonicCommand, dataToSend, ServicePort);
        }

        private void SaveConfiguration()
        {
            byte[] dataToSend = encoding.GetBytes(">0001");

            WriteMnemonic(MnemonicSaveCmd, dataToSend, ServicePort);
        }

        private void SetIntoBootMode()
        {
            byte[] dataToSend = encoding.GetBytes(">DEAD");

            WriteMnemonic(MnemonicCommand, dataToSend, ServicePort);
        }


        #endregion


        #region Public Overridden Functions



        public override string Name { get { return "EIASCII"; } }

        public override bool IsOpen
        {
            get { return this.Transport.IsOpen; }
        }

        /// <summary>
        /// Opens the port for communications
        /// </summary>
        public override void Open()
        {
            Transport.Open();
        }


        /// <summary>
        /// Closes the communication channel
        /// </summary>
        public override void Close()
        {
            Transport.Close();
        }


        /// <summary>
        /// Scans for controllers on the comms link
        /// </summary>
        /// <returns>A list of node ids on the port.  For Stock, this will always be 1 - (i.e. just one module).</returns>
        public override int[] Explore()
        {
            // The single entry is 0, the default value of the array, which is the node id the
            // callers pass.
            int[] nodeIds = new int[1];
            return nodeIds;
        }

        /// <summary>
        /// Reads a parameter from the network
        /// </summary>
        /// <param name="nodeId">The node id of the node to read the pareameter from.  In Stock Protocol, this value is not used - send 0.</param>
        /// <param name="tag">The tag of the parameter to read</param>
        /// <param name="parameterType">The type that the parameter should be forced to</param>
        /// <returns>The value of the parameter read from the device</returns>
        public override string ReadParameter(int nodeId, uint tag, ParameterType parameterType)
        {
            // The handler is chosen by the last GetModuleFamily call; nodeId is ignored.
            return readParameterHandler(tag, parameterType);
        }

        /// <summary>
        /// Writes a parameter onto the network
        /// </summary>
        /// <param name="nodeId">The node id of the node to read the parameter from.  In Stock Protocol, this value is not used - send 0.</param>
        /// <param name="tag">The tag of the parameter to read</param>
        /// <param name="parameterType">The type that the parameter should be forced to</param>
        /// <param name="value">The value of the parameter to send to the device</param>
        public override void WriteParameter(int nodeId, uint tag, ParameterType parameterType, string value)
        {
            writeParameterHandler(tag, parameterType, value);
        }

        /// <summary>
        /// Sends a special command to the device.  This can be used to do things like put the device into configuration mode, enter autotune, etc.  Results are
        /// protocol specific, including response.  What commands are available and their response depends on the protocol and device being used.
        /// </summary>
        /// <param name="nodeId">The node id of the node to read the parameter from.  In Stock Protocol, this value is not used - send 0.</param>
        /// <param name="command">The command to perform.  Please refer to the protocol and device documents to determine which commands are supported.</param>
        /// <returns>The response (if appropriate) to the command - for example GetmoduleFamily should return the family of the device being communicated with.</returns>
        public override string SendCommand(int nodeId, ModuleCommand command)
        {
            string result = "";
            // Commands not listed return an empty string without contacting the unit.
            switch (command)
            {
                case ModuleCommand.GetModuleFamily:
                    result = GetModuleFamily();
                    break;
                case ModuleCommand.GetModuleVersion:
                    result = GetModuleVersion();
                    break;
                case ModuleCommand.GetModuleRevision:
                    result = GetModuleRevision();
                    break;
                case ModuleCommand.EnterConfigurationMode:
                    EnterConfigurationMode();
                    break;
                case ModuleCommand.ExitConfigurationMode:
                    ExitConfigurationMode();
                    break;
                case ModuleCommand.SaveConfiguration:
                    SaveConfiguration();
                    break;
                case ModuleCommand.SetIntoBootMode:
                    SetIntoBootMode();
                    break;
            }

            return result;
        }

        #endregion
    }
}
