namespace Aspose.PSD.FileFormats.Jpeg2000
{
    using System;

    /// <summary>
    /// Represents exception called for invalid Jpeg2000 files
    /// </summary>
    public class Jpeg2000CustomException : Exception
    {
        /// <summary>
        /// Raised for invalid JPEG 2000 data; can only be constructed inside this library.
        /// </summary>
        internal Jpeg2000CustomException(string message) : base(message)
        {
        }

        internal Jpeg2000CustomException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
