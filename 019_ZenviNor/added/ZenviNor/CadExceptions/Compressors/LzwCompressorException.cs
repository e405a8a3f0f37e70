namespace ZenviNor.CadExceptions.Compressors
{
    using System;

    /// <summary>
    /// Raised by the LZW codec.
    /// </summary>
    public class LzwCompressorException : CompressorException
    {
        public LzwCompressorException()
        {
        }

        public LzwCompressorException(string message)
            : base(message)
        {
        }

        public LzwCompressorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
