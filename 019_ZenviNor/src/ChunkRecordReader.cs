/// <summary>Recognizes and opens a tagged chunk record.</summary>
[StringValue]
internal sealed class ChunkRecordReader : IStreamProbe
{
    /// <summary>
    /// Reads eight bytes from the current position. Both big-endian 32-bit words must match the
    /// fixed signature and key; a short read gives false.
    /// </summary>
    public bool Probe(ZenviNor.StreamContainer stream, int index)
    {
        bool result = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int key = BigEndianConverter.ReadInt32BigEndian(header, 4);
            result = signature == 943868237 && key == 1819896164;
        }

        return result;
    }

    public ChunkDescriptor Open(ZenviNor.StreamContainer stream, int index)
    {
        // Open ignores the current position: the length word sits right after the two probed
        // words, and that many bytes become the descriptor's payload.
        stream.Seek(8L, ZenviNor.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        return new FixedIntValue(PsdStreamHelper.ReadExactBytes(stream, length));
    }
}
