/// <summary>
/// Stores the four points of a quadrilateral behind get and set methods and serializes them into a
/// fixed 36-byte big-endian payload.
/// </summary>
internal sealed class QuadrilateralRecord : SerializableBlock
{
    private SelneNo.Point firstPoint;

    private SelneNo.Point secondPoint;

    private SelneNo.Point thirdPoint;

    private SelneNo.Point fourthPoint;

    public SelneNo.Point GetFirstPoint()
    {
        return firstPoint;
    }

    public void SetFirstPoint(SelneNo.Point point)
    {
        firstPoint = point;
    }

    public SelneNo.Point GetSecondPoint()
    {
        return secondPoint;
    }

    public void SetSecondPoint(SelneNo.Point point)
    {
        secondPoint = point;
    }

    public SelneNo.Point GetThirdPoint()
    {
        return thirdPoint;
    }

    public void SetThirdPoint(SelneNo.Point point)
    {
        thirdPoint = point;
    }

    public SelneNo.Point GetFourthPoint()
    {
        return fourthPoint;
    }

    public void SetFourthPoint(SelneNo.Point point)
    {
        fourthPoint = point;
    }

    protected override byte[] GetPayload()
    {
        // Layout is a constant 32-bit value at offset 0, then X and Y of 4 bytes each in reverse
        // point order. The fourth point is at 4 and 8, down to the first at 28 and 32, so 4 + 8 ×
        // 4 = 36 bytes.
        byte[] bytes = new byte[36];
        // Every value is written high byte first; the leading constant never depends on the
        // points.
        ByteOrderConverter.WriteUInt32BigEndian(1665684045u, bytes, 0);
        ByteOrderConverter.WriteUInt32BigEndian((uint)fourthPoint.X, bytes, 4);
        ByteOrderConverter.WriteUInt32BigEndian((uint)fourthPoint.Y, bytes, 8);
        ByteOrderConverter.WriteUInt32BigEndian((uint)thirdPoint.X, bytes, 12);
        ByteOrderConverter.WriteUInt32BigEndian((uint)thirdPoint.Y, bytes, 16);
        ByteOrderConverter.WriteUInt32BigEndian((uint)secondPoint.X, bytes, 20);
        ByteOrderConverter.WriteUInt32BigEndian((uint)secondPoint.Y, bytes, 24);
        ByteOrderConverter.WriteUInt32BigEndian((uint)firstPoint.X, bytes, 28);
        ByteOrderConverter.WriteUInt32BigEndian((uint)firstPoint.Y, bytes, 32);
        return bytes;
    }
}
