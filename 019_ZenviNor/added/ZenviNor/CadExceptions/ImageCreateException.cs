namespace ZenviNor.CadExceptions
{
    using System;

    /// <summary>
    /// Raised when an image cannot be created.
    /// </summary>
    public class ImageCreateException : ImageException
    {
        public ImageCreateException()
        {
        }

        public ImageCreateException(string message)
            : base(message)
        {
        }

        public ImageCreateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
