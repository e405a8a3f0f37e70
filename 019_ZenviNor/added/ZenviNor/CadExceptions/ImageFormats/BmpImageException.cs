namespace ZenviNor.CadExceptions.ImageFormats
{
    using System;

    /// <summary>
    /// Raised when a BMP image is invalid.
    /// </summary>
    public class BmpImageException : ImageException
    {
        public BmpImageException()
        {
        }

        public BmpImageException(string message)
            : base(message)
        {
        }

        public BmpImageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
