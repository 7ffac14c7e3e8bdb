/*
 * Maps protocol names to protocol instances in a serializable dictionary. The protected
 * constructor supports deserialization, and ProtocolNames exposes the dictionary's key collection
 * as a non-generic ICollection.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Seldelio.Valmemex.Framework
{
    [Serializable]
    public class ProtocolDictionary : Dictionary<string, ProtocolAbstract>
    {
        public ProtocolDictionary() : base()
        {
        }

        protected ProtocolDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public ICollection ProtocolNames
        {
            get { return Keys; }
        }
    }
}
