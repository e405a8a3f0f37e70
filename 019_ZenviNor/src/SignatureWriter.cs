/// <summary>
/// Supplies a chunk body consisting of one constant written as four big-endian bytes.
/// </summary>
internal sealed class SignatureWriter : Chunk
{
    protected override byte[] GetBytes()
    {
        byte[] array = new byte[4];
        BigEndianConverter.WriteUInt32BigEndian(1229278788u, array, 0);
        return array;
    }
}
