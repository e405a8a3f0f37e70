using System;
using System.Runtime.Serialization;

namespace GalnoRas.Signature.Exception
{
    /// <summary>
    /// GalnoRasSignatureException.
    /// </summary> 
    [Serializable]
    public class GalnoRasSignatureException : System.Exception
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="GalnoRasSignatureException"/> class.
        /// </summary>
        public GalnoRasSignatureException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GalnoRasSignatureException"/> class.
        /// </summary>
        /// <param name="message"></param>
        public GalnoRasSignatureException(string message) : base(message) { }

        /// <summary>
        ///  Initializes a new instance of the <see cref="GalnoRasSignatureException"/> class.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="message"></param>
        public GalnoRasSignatureException(System.Exception ex, string message) : base(message, ex) { }

        /// <summary>
        /// Adds nothing to the serialized state. Any field added to this class must be written here
        /// to survive serialization.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
