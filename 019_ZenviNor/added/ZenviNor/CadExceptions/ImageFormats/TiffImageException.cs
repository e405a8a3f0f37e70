namespace ZenviNor.CadExceptions.ImageFormats
{
    using System;

    /// <summary>
    /// Raised when a TIFF image is invalid.
    /// </summary>
    public class TiffImageException : ImageException
    {
        public TiffImageException()
        {
        }

        public TiffImageException(string message)
            : base(message)
        {
        }

        public TiffImageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
