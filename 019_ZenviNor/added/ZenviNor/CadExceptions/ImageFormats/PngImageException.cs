namespace ZenviNor.CadExceptions.ImageFormats
{
    using System;

    /// <summary>
    /// Raised when a PNG image is invalid.
    /// </summary>
    public class PngImageException : ImageException
    {
        public PngImageException()
        {
        }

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
