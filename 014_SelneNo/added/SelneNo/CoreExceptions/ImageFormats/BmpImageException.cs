namespace SelneNo.CoreExceptions.ImageFormats
{
    using System;
    using SelneNo.CoreExceptions;

    /// <summary>
    /// An error in a BMP image.
    /// </summary>
    public class BmpImageException : ImageException
    {
        public BmpImageException(string message)
            : base(message)
        {
        }
    }
}
