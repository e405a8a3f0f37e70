/*
 * Recognizes carriage-return and line-feed bytes for stream tokenizing. TryExtract only proceeds
 * when the command is a StreamTokenParser, and then hands this detector to the parser's ReadToken.
 */
using System.Collections.Generic;

internal sealed class CrLfDetector : ExtractorBase
{
    private readonly List<byte> markers = new List<byte>()
    {
    0x0D, 0x0A
    };

    public CrLfDetector()
    {
    }

    public override bool TryExtract(IHasFlag command, out DataChunk3 node)
    {
        StreamTokenParser parser = (object)command as StreamTokenParser;
        if (parser == null)
        {
            node = null;
            return false;
        }

        if (parser.ReadToken(this, out node))
        {
            return true;
        }

        return false;
    }

    internal bool IsLineEnding(byte value, out bool isLast)
    {
        isLast = false;
        for (int i = 0; i < this.markers.Count; i++)
        {
            if (value == this.markers[i])
            {
                // isLast is true only for the final marker. For example, 0x0D returns true with
                // isLast false, and 0x0A returns true with isLast true.
                isLast = i == this.markers.Count - 1;
                return true;
            }
        }

        return false;
    }

    internal DataChunk3 CreateResult(long offset, byte[] bytes)
    {
        return new CategoryProvider(offset, bytes);
    }
}
