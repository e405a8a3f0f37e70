/// <summary>
/// Record holding two 16-bit offsets, x and y, each read and set through an overload pair;
/// everything else comes from the record passed to its base constructor.
/// </summary>
internal sealed class OffsetRecord : RecordBase4
{
    private short xOffset;
    private short yOffset;

    internal OffsetRecord(RecordBase4 record)
        : base(record)
    {
    }

    internal short XOffset()
    {
        return xOffset;
    }

    internal void XOffset(short value)
    {
        xOffset = value;
    }

    internal short YOffset()
    {
        return yOffset;
    }

    internal void YOffset(short value)
    {
        yOffset = value;
    }
}
