namespace ZenviNor.CadExceptions.Compressors
{
    using System;

    /// <summary>
    /// Raised by the RLE codec.
    /// </summary>
    public class RleCompressorException : CompressorException
    {
        public RleCompressorException()
        {
        }

        public RleCompressorException(string message)
            : base(message)
        {
        }

        public RleCompressorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
