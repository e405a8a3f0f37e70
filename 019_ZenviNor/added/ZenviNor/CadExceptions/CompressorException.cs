namespace ZenviNor.CadExceptions
{
    using System;

    /// <summary>
    /// Raised when data cannot be compressed or decompressed.
    /// </summary>
    public class CompressorException : FrameworkException
    {
        public CompressorException()
        {
        }

        public CompressorException(string message)
            : base(message)
        {
        }

        public CompressorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
