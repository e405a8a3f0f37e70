using ZenbeMex.Fields;
using ZenbeMex.Tables;
using ZenbeMex.Drawing;

internal sealed class OffsetRecord : TagRecord
{
    /// <summary>
    /// The base takes valueOffset + 8 as its end, while the reads below reach up to valueOffset +
    /// 12 and beyond.
    /// </summary>
    protected internal OffsetRecord(int type, byte[] data, int valueOffset, int offset) : base(type, data, valueOffset, valueOffset + 8)
    {
        this.OffsetX = BinaryRecord.ReadInt(data, valueOffset);
        this.OffsetY = BinaryRecord.ReadInt(data, valueOffset + 4);
        // This triple starts at valueOffset + 4, the same bytes OffsetY is read from, so the two
        // overlap.
        this.StartPoint = BinaryRecord.ReadTriple(data, valueOffset + 4);
        this.EndPoint = BinaryRecord.ReadTriple(data, valueOffset + 12);
        // The flags share their start offset with EndPoint, so they read the same bytes.
        this.flags = BinaryRecord.ReadInt(data, valueOffset + 12);
    }

    public int OffsetX;
    public int OffsetY;
    public FixedPointTriple StartPoint;
    public FixedPointTriple EndPoint;
    public int flags;
}
