/// <summary>
/// Writes the bytes a subclass supplies, framed by a big-endian length that leaves out the first
/// four of them and followed by a CRC taken over all of them.
/// </summary>
internal abstract class Chunk
{
    public void WriteTo(BigEndianStream stream)
    {
        var array = GetBytes();
        int crc = Crc32Calculator3.Compute(array, array.Length);
        long length = array.Length - 4;
        stream.WriteUInt32((uint)length);
        stream.Write(array, 0, array.Length);
        stream.WriteUInt32((uint)crc);
    }

    protected abstract byte[] GetBytes();
}
