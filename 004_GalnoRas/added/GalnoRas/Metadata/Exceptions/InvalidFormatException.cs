using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace GalnoRas.Metadata.Exceptions
{
    /// <summary>
    /// Thrown when the file is not of the format it is read as, or its content is damaged.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class InvalidFormatException : GalnoRasMetadataException
    {
        public InvalidFormatException()
        {
        }

        public InvalidFormatException(string message) : base(message)
        {
        }

        protected InvalidFormatException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
