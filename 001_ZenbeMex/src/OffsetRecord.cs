using ZenbeMex.Fields;
using ZenbeMex.Tables;
using ZenbeMex.Drawing;

internal sealed class OffsetRecord : TagRecord
{
    /// <summary>
    /// The base gets the record length the caller passes in offset.
    /// </summary>
    protected internal OffsetRecord(int type, byte[] data, int valueOffset, int offset) : base(type, data, valueOffset, offset)
    {
        this.OffsetX = BinaryRecord.ReadInt(data, valueOffset);
        this.OffsetY = BinaryRecord.ReadInt(data, valueOffset + 4);
        // Each triple is 12 bytes: StartPoint right after OffsetY, EndPoint right after StartPoint.
        this.StartPoint = BinaryRecord.ReadTriple(data, valueOffset + 8);
        this.EndPoint = BinaryRecord.ReadTriple(data, valueOffset + 20);
        // The flags follow EndPoint, which is 12 bytes long.
        this.flags = BinaryRecord.ReadInt(data, valueOffset + 32);
    }

    public int OffsetX;
    public int OffsetY;
    public FixedPointTriple StartPoint;
    public FixedPointTriple EndPoint;
    public int flags;
}
