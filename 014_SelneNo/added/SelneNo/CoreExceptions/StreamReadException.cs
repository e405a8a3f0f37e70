namespace SelneNo.CoreExceptions
{
    using System;

    /// <summary>
    /// An error while a stream is read.
    /// </summary>
    public class StreamReadException : ImageException
    {
        public StreamReadException(string message)
            : base(message)
        {
        }
    }
}
