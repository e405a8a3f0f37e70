namespace ZenviNor.CadExceptions.Compressors
{
    using System;

    /// <summary>
    /// Raised by the Deflate codec.
    /// </summary>
    public class DeflateCompressorException : CompressorException
    {
        public DeflateCompressorException()
        {
        }

        public DeflateCompressorException(string message)
            : base(message)
        {
        }

        public DeflateCompressorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
