/// <summary>
/// Extracts data chunks only from ByteMatchingReader sources and hands the match to the reader's
/// TryMatchCode, passing this factory. IsSignatureByte tests a byte against a fixed three-byte set,
/// and CreateObject wraps an offset and its data in a chunk.
/// </summary>
internal sealed class BinaryObjectFactory : ExtractorBase
{
    /// <summary>
    /// Only membership is checked, so the order of these bytes does not matter.
    /// </summary>
    private readonly System.Collections.Generic.List<byte> signatureBytes =
        new System.Collections.Generic.List<byte>() { (byte)65, (byte)66, (byte)88 };

    public BinaryObjectFactory() : base()
    {
    }

    public override bool TryExtract(IHasFlag source, out DataChunk3 chunk)
    {
        ByteMatchingReader reader = source as ByteMatchingReader;

        // Any other source type yields false with a null chunk.
        if (reader == null)
        {
            chunk = null;
            return false;
        }

        if (reader.TryMatchCode(this, out chunk))
        {
            return true;
        }

        return false;
    }

    internal bool IsSignatureByte(byte value)
    {
        foreach (byte signature in signatureBytes)
        {
            if (signature == value)
            {
                return true;
            }
        }

        return false;
    }

    internal DataChunk3 CreateObject(long offset, byte[] data)
    {
        return new BufferFirstByteReader(offset, data);
    }
}
