namespace SelneNo.CoreExceptions.ImageFormats
{
    using System;
    using SelneNo.CoreExceptions;

    /// <summary>
    /// An error in a JPEG image.
    /// </summary>
    public class JpegException : ImageException
    {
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
