namespace SelneNo.CoreExceptions
{
    using System;

    /// <summary>
    /// An error while an image is loaded.
    /// </summary>
    public class ImageLoadException : Exception
    {
        public ImageLoadException(string message)
            : base(message)
        {
        }
    }
}
