namespace SelneNo.CoreExceptions.ImageFormats
{
    using System;
    using SelneNo.CoreExceptions;

    /// <summary>
    /// An error in a DjVu image.
    /// </summary>
    public class DjvuImageException : ImageException
    {
        public DjvuImageException(string message)
            : base(message)
        {
        }
    }
}
