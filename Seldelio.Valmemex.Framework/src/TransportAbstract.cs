#region Usings

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Communications between two points.
	/// </summary>
	public abstract class TransportAbstract
	{
		/// <summary>
		/// Gets the name of the <see cref="TransportAbstract"/>.
		/// </summary>
		/// <value>The name.</value>
		public abstract string Name { get;}
		/// <summary>
		/// Gets a value indicating whether this instance is open.
		/// </summary>
		/// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
		public abstract bool IsOpen { get;}

		/// <summary>
		/// Opens this instance.
		/// </summary>
		public abstract void Open();
		/// <summary>
		/// Closes this instance.
		/// </summary>
		public abstract void Close();

		/// <summary>
		/// Reads the specified number of bytes to the bytes argument.
		/// </summary>
		/// <param name="bytes">The bytes.</param>
		/// <param name="number">The number.</param>
		/// <returns>number of bytes returned</returns>
		public abstract int Read(byte[] bytes, int number);	
		/// <summary>
		/// Writes the specified number of bytes.
		/// </summary>
		/// <param name="bytes">The bytes.</param>
		/// <param name="number">The number.</param>
		/// <returns>number of bytes written</returns>
		public abstract int Write(byte[] bytes, int number);
		/// <summary>
		/// Writes the specified message.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <returns>number of bytes written</returns>
		public abstract int Write(string message);

		/// <summary>
		/// Configures this instance.
		/// </summary>
		/// <returns>false if cancelled, otherwise true</returns>
		public abstract bool Configure();
	}

	/// <summary>
	/// Register with name a <see cref="TransportAbstract"/>.
	/// </summary>
    [Serializable()]
	public class TransportDictionary : Dictionary<string, TransportAbstract>
	{
		/// <summary>
		/// Gets the keys of all known <see cref="TransportAbstract"/>'s.
		/// </summary>
		/// <value>The transport names.</value>
		public System.Collections.ICollection TransportNames
		{
			// Exposes the dictionary's live key collection, so it reflects transports added or
			// removed after it was read.
			get{ return Keys;}
		}

        /// <summary>
        /// Starts empty with the default string comparer, so transport names are case-sensitive and
        /// adding a duplicate name throws.
        /// </summary>
        public TransportDictionary() : base() { }
        /// <summary>
        /// Deserialisation constructor required by the base dictionary's ISerializable support;
        /// without it, serialised instances of this class cannot be restored.
        /// </summary>
        protected TransportDictionary(SerializationInfo info, StreamingContext context) : base(info, context){}
	}
}
