/// <summary>
/// Extracts a chunk only when the source is a StreamTokenParser, letting that parser read the token
/// with this matcher passed in. CreateBlob wraps a size and byte array in a ByteBlock.
/// </summary>
internal sealed class ObjectMatcher : ExtractorBase
{
    public override bool TryExtract(IHasFlag source, out DataChunk3 chunk)
    {
        var parser = source as StreamTokenParser;

        if (parser == null)
        {
            chunk = null;
            return false;
        }

        if (parser.ReadToken(this, out chunk))
        {
            return true;
        }

        return false;
    }

    internal DataChunk3 CreateBlob(long number, byte[] data)
    {
        var size = number;
        var buf = data;
        var block = new ByteBlock(size, buf);
        return block;
    }
}
