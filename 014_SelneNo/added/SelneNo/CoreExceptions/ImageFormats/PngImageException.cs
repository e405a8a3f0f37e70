namespace SelneNo.CoreExceptions.ImageFormats
{
    using System;
    using SelneNo.CoreExceptions;

    /// <summary>
    /// An error in a PNG image.
    /// </summary>
    public class PngImageException : ImageException
    {
        public PngImageException(string message)
            : base(message)
        {
        }

        public PngImageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
