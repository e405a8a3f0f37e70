namespace ZenviNor.CadExceptions.ImageFormats
{
    using System;

    /// <summary>
    /// Raised when a JPEG 2000 image is invalid.
    /// </summary>
    public class Jpeg2000Exception : ImageException
    {
        public Jpeg2000Exception()
        {
        }

        public Jpeg2000Exception(string message)
            : base(message)
        {
        }

        public Jpeg2000Exception(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
