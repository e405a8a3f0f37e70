namespace SelneNo.CoreExceptions.ImageFormats
{
    using System;
    using SelneNo.CoreExceptions;

    /// <summary>
    /// An error in a JPEG 2000 image.
    /// </summary>
    public class Jpeg2000Exception : ImageException
    {
        public Jpeg2000Exception(string message)
            : base(message)
        {
        }
    }
}
