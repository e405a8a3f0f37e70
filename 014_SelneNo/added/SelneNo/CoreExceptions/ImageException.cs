namespace SelneNo.CoreExceptions
{
    using System;

    /// <summary>
    /// An error while an image is read, written or processed.
    /// </summary>
    public class ImageException : Exception
    {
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
