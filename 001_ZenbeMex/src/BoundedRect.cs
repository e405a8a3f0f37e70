/// <summary>
/// Rectangle with RectBase's four coordinates plus two extra offsets, taken from leftLength and
/// rightLength, which ToString appends after the base text, each after its own separator string.
/// </summary>
internal sealed class BoundedRect : RectBase
{
    public int ExtraOffsetX;
    public int ExtraOffsetY;

    public BoundedRect(int startCharCoordinate, int endCharCoordinate, int leftBlockCoordinate, int rightBlockCoordinate, int leftLength, int rightLength)
        : base(startCharCoordinate, endCharCoordinate, leftBlockCoordinate, rightBlockCoordinate)
    {
        ExtraOffsetX = leftLength;
        ExtraOffsetY = rightLength;
    }

    public BoundedRect()
    {
    }

    public override string ToString()
    {
        return base.ToString() + StringTable.Get(1247420212) + ExtraOffsetX.ToString() + StringTable.Get(1247420198) + ExtraOffsetY.ToString();
    }
}
