using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace GalnoRas.Metadata.Exceptions
{
    /// <summary>
    /// Represents GalnoRas.Metadata general exception.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class GalnoRasMetadataException : Exception
    {
        public GalnoRasMetadataException()
        {
        }

        public GalnoRasMetadataException(string message) : base(message)
        {
        }

        public GalnoRasMetadataException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected GalnoRasMetadataException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
