/// <summary>
/// Recognizes a stream by two fixed big-endian 32-bit values in its first 8 bytes. Open seeks back
/// to offset 8 itself, reads a big-endian length and returns that many following bytes as a
/// SingleByteRecord.
/// </summary>
[StringValueAttribute]
internal sealed class SignatureLoader : IStreamProbe
{
    public bool Probe(ZenviNor.StreamContainer stream, int options)
    {
        int second;
        bool matches = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8)
        {
            int first = BigEndianConverter.ReadInt32BigEndian(header, 0);
            second = BigEndianConverter.ReadInt32BigEndian(header, 4);
            matches = (first == 943868237 && 1766813793 == second);
        }
        return matches;
    }

    public ChunkDescriptor Open(ZenviNor.StreamContainer stream, int options)
    {
        stream.Seek(8L, ZenviNor.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        // A negative length, or one larger than the bytes remaining, is rejected before any
        // allocation.
        if (length < 0 || (long)length > stream.Length - stream.Position)
        {
            throw new System.IO.InvalidDataException("The record length exceeds the available stream data.");
        }
        return new SingleByteRecord(PsdStreamHelper.ReadExactBytes(stream, (long)length));
    }
}
