namespace ZenviNor.CadExceptions.ImageFormats
{
    using System;

    /// <summary>
    /// Raised when a PSD image is invalid.
    /// </summary>
    public class PsdImageException : ImageException
    {
        public PsdImageException()
        {
        }

        public PsdImageException(string message)
            : base(message)
        {
        }

        public PsdImageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
