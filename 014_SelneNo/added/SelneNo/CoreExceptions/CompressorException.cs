namespace SelneNo.CoreExceptions
{
    /// <summary>
    /// An error while data is compressed or decompressed.
    /// </summary>
    public class CompressorException : ImageException
    {
        public CompressorException(string message)
            : base(message)
        {
        }
    }
}
