/*
 * Compares bytes for a byte-matching reader, letting reserved candidate values stand for one
 * default byte, and supplies two fixed factors and a header element kind.
 */
using System.Collections.Generic;

internal sealed class ContentMatcher : ExtractorBase
{
    private readonly byte defaultByte = 3;
    private readonly List<byte> reservedBytes = new List<byte>() { 0, 5, 27, 59 };

    public ContentMatcher()
    {
    }

    public override bool TryExtract(IHasFlag source, out DataChunk3 result)
    {
        // Any source other than a ByteMatchingReader yields false with a null result.
        ByteMatchingReader reader = source as ByteMatchingReader;
        if (reader == null)
        {
            result = null;
            return false;
        }
        return reader.TryMatchPrefixedGroup(this, out result);
    }

    /// <summary>
    /// A candidate found in reservedBytes is compared as defaultByte instead. Example: candidate 5
    /// matches actual 3 but not 5, while candidate 7 matches only 7.
    /// </summary>
    internal bool Matches(byte actual, byte candidate)
    {
        bool allowed = true;
        foreach (byte reserved in reservedBytes)
        {
            if (reserved == candidate)
            {
                allowed = false;
                break;
            }
        }
        byte expected = allowed ? candidate : defaultByte;
        return actual == expected;
    }

    internal DataChunk3 CreateValue(long position, byte[] data)
    {
        return new KindCodeNode(position, data);
    }
}

internal sealed class WideFactor : ItemKindBase
{
    internal override double GetFactor()
    {
        return 85d;
    }
}

internal sealed class UnitFactor : TypeResolver
{
    internal override double GetFactor()
    {
        return 1d;
    }
}

internal sealed class HeaderReader13 : ElementFactory2
{
    internal override BlockKind CreateElement()
    {
        return BlockKind.Header;
    }

    internal byte ReadFirstByte()
    {
        // Expects the payload to hold at least one element; index 0 is read without a length
        // check.
        return GetPayload()[0];
    }
}
