/// <summary>
/// Writes values through a BigEndianWriter. WriteOffsets writes each int in offsetSize bytes: 1 as
/// one byte, 2 and 3 as 16-bit and 24-bit values, and 4 as a uint. Any other size throws at the
/// first offset, and an empty array writes nothing and skips that check. WriteOffset accepts only 0
/// to 4 and stores the value as one byte.
/// </summary>
internal sealed class OffsetWriter
{
    private readonly BigEndianWriter writer;

    public OffsetWriter(BigEndianWriter writer)
    {
        this.writer = writer;
    }

    public void Write(byte[] bytes)
    {
        writer.Write(bytes);
    }

    public void Write(short s)
    {
        writer.Write((byte)s);
    }

    public void Write(ushort s)
    {
        writer.WriteUInt16(s);
    }

    public void WriteOffset(short offset)
    {
        if (offset < 0 || offset > 4)
            throw new System.InvalidOperationException("Invalid offset.");

        writer.Write((byte)offset);
    }

    public void WriteOffsets(int[] offsets, short offsetSize)
    {
        foreach (int offset in offsets)
        {
            switch (offsetSize)
            {
                case 1:
                    writer.Write((byte)offset);
                    break;
                case 2:
                    writer.WriteUInt16(offset);
                    break;
                case 3:
                    writer.WriteUInt24(offset);
                    break;
                case 4:
                    writer.Write((uint)offset);
                    break;
                default:
                    throw new System.InvalidOperationException("Unexpected offset size.");
            }
        }
    }
}
