namespace ZenviNor.CadExceptions.ImageFormats
{
    using System;

    /// <summary>
    /// Raised when a GIF image is invalid.
    /// </summary>
    public class GifImageException : ImageException
    {
        public GifImageException()
        {
        }

        public GifImageException(string message)
            : base(message)
        {
        }

        public GifImageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
