/*
 * Exception type for protocol errors, with the usual message and inner-exception constructors. The
 * protected constructor lets the [Serializable] type be rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Seldelio.Valmemex.Framework
{
    #region ProtocolException class

	/// <summary>
	/// ProtocolException
	/// </summary>
	[Serializable()]
	public class ProtocolException : System.Exception
	{
        #region Constructors

		public ProtocolException() : base()
		{
		}

		public ProtocolException(string message) : base(message)
		{		
		}
		
		public ProtocolException(string message, Exception exp) : base(message, exp)
		{
		}
		
		protected ProtocolException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		#endregion Constructors
	}

    #endregion ProtocolException class
}
