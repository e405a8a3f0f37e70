namespace ZenviNor.CadExceptions
{
    using System;

    /// <summary>
    /// Raised when an image cannot be processed.
    /// </summary>
    public class ImageException : FrameworkException
    {
        public ImageException()
        {
        }

        public ImageException(string message)
            : base(message)
        {
        }

        public ImageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
