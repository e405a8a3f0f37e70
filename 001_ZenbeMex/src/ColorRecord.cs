/*
 * Stores one chunk record of six integer fields, built either by reading them from a source record
 * or from explicit arguments, and writes it back as a tagged payload.
 */
using System.IO;

internal sealed class ColorRecord : ChunkBase
{
    private int tempPosition;

    private int tempCheckSequential;

    private ChunkKind tempTypeColor;

    private IStreamTarget tempThemeColors;

    private long tempValue;

    private int tempUpToReturn;

    internal ColorRecord(ISourceRecord reader)
    {
        // Fields are read in this fixed order; the fifth is read as an unsigned 32-bit value into
        // a long.
        this.tempPosition = reader.ReadInt32();
        this.tempCheckSequential = reader.ReadInt32();
        this.tempTypeColor = (ChunkKind)reader.ReadInt32();
        this.tempThemeColors = (IStreamTarget)reader.ReadInt32();
        this.tempValue = BinaryStreamUtil.ReadUInt32(reader);
        this.tempUpToReturn = reader.ReadInt32();
    }

    public ColorRecord(int tcNum, ChunkKind type, IStreamTarget r, long n75, bool b3)
    {
        this.tempPosition = 3;
        this.tempCheckSequential = tcNum;
        this.tempTypeColor = type;
        this.tempThemeColors = r;
        this.tempValue = n75;
        // Stored as 1 when b3 is false and 0 when it is true.
        this.tempUpToReturn = !b3 ? 1 : 0;
    }

    public int GetIndex()
    {
        return tempCheckSequential;
    }

    public IStreamTarget GetStyle()
    {
        return tempThemeColors;
    }

    public ChunkKind GetColorSpace()
    {
        return tempTypeColor;
    }

    public long GetValue()
    {
        return tempValue;
    }

    public override void Write(BlockStreamWriter writer)
    {
        // The payload is built in its own memory stream: the first four fields truncated to one
        // byte each, then the value as 64 bits, then the last field as one byte. The finished
        // bytes go out under the ColorRecord tag.
        MemoryStream stream = new MemoryStream();
        using (BlockStreamWriter inner = new BlockStreamWriter(stream))
        {
            inner.WriteBytes(new byte[] { (byte)this.tempPosition, (byte)this.tempCheckSequential, (byte)this.tempTypeColor, (byte)this.tempThemeColors });
            inner.WriteInt64(this.tempValue);
            inner.WriteByte((byte)this.tempUpToReturn);
        }
        writer.WriteTaggedBytes(ChunkKind2.ColorRecord, stream.ToArray());
    }
}
