namespace SelneNo.CoreExceptions
{
    using System;

    /// <summary>
    /// An error while an image is saved.
    /// </summary>
    public class ImageSaveException : ImageException
    {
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
