using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace GalnoRas.Metadata.Exceptions
{
    /// <summary>
    /// Thrown when an XMP packet is not valid.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class XmpException : GalnoRasMetadataException
    {
        public XmpException()
        {
        }

        public XmpException(string message) : base(message)
        {
        }

        protected XmpException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
