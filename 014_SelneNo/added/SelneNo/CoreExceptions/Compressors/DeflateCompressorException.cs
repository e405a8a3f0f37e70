namespace SelneNo.CoreExceptions.Compressors
{
    using System;
    using SelneNo.CoreExceptions;

    /// <summary>
    /// An error in deflate-compressed data.
    /// </summary>
    public class DeflateCompressorException : CompressorException
    {
        public DeflateCompressorException(string message)
            : base(message)
        {
        }
    }
}
