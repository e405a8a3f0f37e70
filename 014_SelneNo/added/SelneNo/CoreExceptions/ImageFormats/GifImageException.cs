namespace SelneNo.CoreExceptions.ImageFormats
{
    using System;
    using SelneNo.CoreExceptions;

    /// <summary>
    /// An error in a GIF image.
    /// </summary>
    public class GifImageException : ImageException
    {
        public GifImageException(string message)
            : base(message)
        {
        }
    }
}
