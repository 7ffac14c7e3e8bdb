/*
 * Implements the transport over a System.IO.Ports serial port. Port name and baud rate come from
 * Network2.RS232Settings defaults at construction, while data bits, parity, stop bits and timeouts
 * are fixed. Open skips a port that is already open, string writes go out as ASCII bytes, and
 * Configure copies dialog values to the port only when the user confirms.
 */
using System;
using System.IO.Ports;

namespace Seldelio.Valmemex.Framework
{
    #region RS232 class

	/// <summary>
	/// RS232Port.
	/// </summary>
    public class RS232: TransportAbstract, IDisposable
    {
        #region Fields

        private SerialPort port = new SerialPort();

        #endregion Fields

        #region Constructor

		public RS232()
		{
            Initialise();
		}

        #endregion Constructor

        #region Methods

        // Initialise
        private void Initialise()
        {
            port.PortName = Network2.RS232Settings.Default.PortName; 
            port.BaudRate = Network2.RS232Settings.Default.BaudRate; 
            port.DataBits = 7;

            port.StopBits = StopBits.One;
            port.Parity = Parity.Even;

            // SerialPort throws TimeoutException when a read or write takes longer than 1000 ms,
            // which is the exception Network's set methods treat as a reason to abort.
            port.ReadTimeout = 1000;
            port.WriteTimeout = 1000;
        }

        // Open
		public override void Open()
		{
			// SerialPort.Open throws on a port that is already open, so the check allows Open to
			// be called repeatedly.
			if(!port.IsOpen)
                port.Open();
		}

		// Close
		public override void Close()
		{
			port.Close();
		}

        public override int Read(byte[] bytes, int number)
		{
            int read;
            try
			{
                // Reads into the buffer from index 0 and returns the number of bytes actually
                // received, which can be fewer than number.
                read = port.Read(bytes, 0, number);
			}
			catch
			{
				throw; // leave this here
			}

            return read;
		}

        public override int Write(byte[] bytes, int number)
		{
			// SerialPort.Write either sends all number bytes or throws, so returning number
			// reports the full count.
			port.Write(bytes, 0, number);
            return number;
		}

        public override int Write(string message)
        {
            if(message == null)
                throw new ArgumentNullException("message");

            // ASCII encoding gives one byte per character, so the string length equals the byte
            // count passed on.
            int length = message.Length;

            byte[] msg;
            msg = System.Text.Encoding.ASCII.GetBytes(message);
            return Write(msg, length);
        }

        // The Insideform to Configure the Transport
        public override bool Configure()
        {
            // The dialog is filled with the port's current settings. On OK its values are applied
            // to this port object only, and the RS232Settings defaults are left unchanged.
            using(RS232Form f = new RS232Form())
            {
                f.PortName = port.PortName;
                f.BaudRate = port.BaudRate;
                f.DataBits = port.DataBits;
                f.StopBits = port.StopBits;
                f.Parity = port.Parity;

                if(f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    port.PortName = f.PortName;
                    port.BaudRate = f.BaudRate;
                    port.DataBits = f.DataBits;
                    port.StopBits = f.StopBits;
                    port.Parity = f.Parity;
                    return true;
                }
                else
                    return false;
            }
        }

        // Dispose
        protected virtual void Dispose(bool disposing)
        {
            // Disposing closes the serial port so it is released for other users.
            if(disposing) 
            {
                // do the actual work here
                port.Close();
            }
        }

        public void Dispose() 
        {
            Dispose(true); 
            GC.SuppressFinalize(this); // remove this object from the list of objects to be finalized 
        }

        #endregion Methods

        #region Properties

        public override string Name
        {
			// This name is the transport part of Network.Name.
			get {return "Serial";}
        }

        public string PortName
        {
            get {return port.PortName;}
        }

        public override bool IsOpen
        {
            get {return port.IsOpen;}
        }
 
        #endregion Properties
    }
    #endregion RS232 class
}
