namespace SelneNo.CoreExceptions.Compressors
{
    using System;
    using SelneNo.CoreExceptions;

    /// <summary>
    /// An error in LZW-compressed data.
    /// </summary>
    public class LzwCompressorException : CompressorException
    {
        public LzwCompressorException(string message)
            : base(message)
        {
        }
    }
}
