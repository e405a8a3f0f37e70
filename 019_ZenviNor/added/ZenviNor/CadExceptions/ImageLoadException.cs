namespace ZenviNor.CadExceptions
{
    using System;

    /// <summary>
    /// Raised when an image cannot be loaded.
    /// </summary>
    public class ImageLoadException : ImageException
    {
        public ImageLoadException()
        {
        }

        public ImageLoadException(string message)
            : base(message)
        {
        }

        public ImageLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
