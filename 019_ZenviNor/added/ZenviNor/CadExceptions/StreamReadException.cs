namespace ZenviNor.CadExceptions
{
    using System;

    /// <summary>
    /// Raised when a stream cannot be read.
    /// </summary>
    public class StreamReadException : FrameworkException
    {
        public StreamReadException()
        {
        }

        public StreamReadException(string message)
            : base(message)
        {
        }

        public StreamReadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
