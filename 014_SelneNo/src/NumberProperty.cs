/*
 * Holds a base value plus a length unit and a double offset, and writes them big-endian after a
 * fixed type tag. The one-argument constructor uses offset 0 and LengthUnit.None.
 */
using SelneNo;

/// <summary>
/// Numeric value with a length unit and an offset.
/// </summary>
[Configuration((FormatKind)1)]
[Label]
internal sealed class NumberProperty : WmfObjectBase
{
    private const int RecordType = 1433302086;

    /// <summary>
    /// mode and offset are marked for serialization and are written in this order after the tag.
    /// </summary>
    [Serialized]
    private LengthUnit mode;

    [Serialized]
    private double offset;

    [DefaultConstructor]
    private protected NumberProperty()
    {
    }

    public NumberProperty(PrefixedValue value) : this(value, 0d, LengthUnit.None)
    {
    }

    internal NumberProperty(PrefixedValue value, double offset, LengthUnit mode) : base(value)
    {
        this.SetOffset(offset);
        this.SetMode(mode);
    }

    public LengthUnit GetMode()
    {
        return this.mode;
    }

    public void SetMode(LengthUnit value)
    {
        this.mode = value;
    }

    public double GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(double value)
    {
        this.offset = value;
    }

    public override int GetPayloadSize()
    {
        return RecordType;
    }

    public override int GetMinPayloadSize()
    {
        return this.GetSize() + 4 + 8;
    }

    protected override void ReadPayload(StreamContainer container)
    {
        // Emits, all big-endian, the 4-byte RecordType tag, then the mode as a 32-bit integer,
        // then the offset as an 8-byte double.
        container.Write(BigEndianConverter.GetBytesBigEndianInt32(RecordType));
        container.Write(BigEndianConverter.GetBytesBigEndianInt32((int)this.GetMode()));
        container.Write(BigEndianConverter.GetBytesBigEndianDouble(this.GetOffset()));
    }
}
