namespace ZenviNor.CadExceptions.ImageFormats
{
    using System;

    /// <summary>
    /// Raised when a JPEG image is invalid.
    /// </summary>
    public class JpegException : ImageException
    {
        public JpegException()
        {
        }

        public JpegException(string message)
            : base(message)
        {
        }

        public JpegException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
