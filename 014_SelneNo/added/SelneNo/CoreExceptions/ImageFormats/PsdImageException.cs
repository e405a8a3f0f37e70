namespace SelneNo.CoreExceptions.ImageFormats
{
    using System;

    /// <summary>
    /// An error while a PSD image is read or written.
    /// </summary>
    public class PsdImageException : ImageException
    {
        public PsdImageException(string message)
            : base(message)
        {
        }

        public PsdImageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
