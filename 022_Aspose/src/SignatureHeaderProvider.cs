/// <summary>
/// Chunk whose payload is the four-byte value 0x49454E44 written big-endian, with no other data.
/// </summary>
internal sealed class SignatureHeaderProvider : ChunkBase
{
    public SignatureHeaderProvider()
    {
    }

    protected override byte[] GetPayload()
    {
        byte[] marker = new byte[4];
        BigEndianConverter.WriteBytes(0x49454E44u, marker, 0L); // "IEND"
        return marker;
    }
}
