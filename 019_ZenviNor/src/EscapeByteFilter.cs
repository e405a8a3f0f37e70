using System.Collections.Generic;

/// <summary>
/// Matches keywords only from ByteMatchingReader sources; bytes 0, 5, 27 and 59 are treated as not
/// allowed.
/// </summary>
internal sealed class EscapeByteFilter : ExtractorBase
{
    private readonly List<byte> excludedBytes = new List<byte> { 0, 5, 27, 59 };

    public EscapeByteFilter()
    {
    }

    /// <summary>
    /// Any other source type yields a null chunk and false.
    /// </summary>
    public override bool TryExtract(IHasFlag source, out DataChunk3 chunk)
    {
        var reader = source as ByteMatchingReader;
        if (reader == null)
        {
            chunk = null;
            return false;
        }

        if (reader.TryMatchKeyword(this, out chunk))
        {
            return true;
        }

        return false;
    }

    internal bool IsAllowed(byte value)
    {
        foreach (byte excluded in excludedBytes)
        {
            if (excluded == value)
            {
                return false;
            }
        }

        return true;
    }

    internal DataChunk3 CreateFilter(long position, byte[] data)
    {
        return new TokenKindProvider(position, data);
    }
}
