/// <summary>
/// Reads chunks only through a StreamTokenParser source, passing itself to ReadToken; any other
/// source gives false and a null chunk. IsMarker matches the byte 32, and CreateBlock wraps a
/// position and data in an EncodingKind.
/// </summary>
internal sealed class MarkerCodec : ExtractorBase
{
    private readonly byte markerByte = 32;

    public override bool __n30739c64ffaf20fea1bebacd(IHasFlag source, out DataChunk3 chunk)
    {
        StreamTokenParser parser = source as StreamTokenParser;
        if (parser != null)
        {
            if (parser.ReadToken(this, out chunk))
            {
                return true;
            }
            return false;
        }
        chunk = null;
        return false;
    }

    internal bool IsMarker(byte value)
    {
        return value == markerByte;
    }

    internal DataChunk3 CreateBlock(long position, byte[] data)
    {
        return new EncodingKind(position, data);
    }
}
