namespace ZenviNor.CadExceptions
{
    using System;

    /// <summary>
    /// Raised when an image cannot be saved.
    /// </summary>
    public class ImageSaveException : ImageException
    {
        public ImageSaveException()
        {
        }

        public ImageSaveException(string message)
            : base(message)
        {
        }

        public ImageSaveException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
