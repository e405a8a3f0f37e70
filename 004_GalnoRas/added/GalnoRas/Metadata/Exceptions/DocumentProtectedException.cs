using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace GalnoRas.Metadata.Exceptions
{
    /// <summary>
    /// Thrown when the document is protected with a password that was not given or does not open it.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class DocumentProtectedException : GalnoRasMetadataException
    {
        public DocumentProtectedException()
        {
        }

        public DocumentProtectedException(string message) : base(message)
        {
        }

        protected DocumentProtectedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
