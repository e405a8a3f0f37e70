namespace SelneNo.CoreExceptions.Compressors
{
    using System;
    using SelneNo.CoreExceptions;

    /// <summary>
    /// An error in run-length-compressed data.
    /// </summary>
    public class RleCompressorException : CompressorException
    {
        public RleCompressorException(string message)
            : base(message)
        {
        }
    }
}
