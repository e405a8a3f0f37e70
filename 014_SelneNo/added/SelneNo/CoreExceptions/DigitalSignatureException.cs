namespace SelneNo.CoreExceptions
{
    using System;

    /// <summary>
    /// An error while an image's digital signature is made or checked.
    /// </summary>
    public class DigitalSignatureException : ImageException
    {
        public DigitalSignatureException(string message)
            : base(message)
        {
        }

        public DigitalSignatureException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
