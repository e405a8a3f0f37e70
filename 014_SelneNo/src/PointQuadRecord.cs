/*
 * Holds four points and turns them into a 36-byte big-endian payload for ChecksummedBlock: a fixed
 * 32-bit tag, then X and Y of the first, second, third and fourth point.
 */
using SelneNo;

internal sealed class PointQuadRecord : ChecksummedBlock
{
    /// <summary>
    /// The order of field declarations has no effect on the output; GetPayload fixes the point
    /// order.
    /// </summary>
    private Point _fourthPoint;

    private Point _thirdPoint;

    private Point _secondPoint;

    private Point _firstPoint;

    public PointQuadRecord()
    {
    }

    public Point GetFourthPoint()
    {
        return this._fourthPoint;
    }

    public void SetFourthPoint(Point a)
    {
        this._fourthPoint = a;
    }

    public Point GetThirdPoint()
    {
        return this._thirdPoint;
    }

    public void SetThirdPoint(Point a)
    {
        this._thirdPoint = a;
    }

    public Point GetSecondPoint()
    {
        return this._secondPoint;
    }

    public void SetSecondPoint(Point a)
    {
        this._secondPoint = a;
    }

    public Point GetFirstPoint()
    {
        return this._firstPoint;
    }

    public void SetFirstPoint(Point a)
    {
        this._firstPoint = a;
    }

    /// <summary>
    /// Layout: bytes 0–3 hold the tag, then 4-byte words at 4 and 8 (first point X, Y), 12 and 16
    /// (second), 20 and 24 (third), 28 and 32 (fourth), giving 4 + 8·4 = 36 bytes. Each coordinate
    /// is cast to uint before writing.
    /// </summary>
    protected override byte[] GetPayload()
    {
        byte[] array = new byte[36];
        BigEndianConverter.WriteBytesBigEndianUInt32(1665684045u, array, 0);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this._firstPoint.X, array, 4);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this._firstPoint.Y, array, 8);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this._secondPoint.X, array, 12);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this._secondPoint.Y, array, 16);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this._thirdPoint.X, array, 20);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this._thirdPoint.Y, array, 24);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this._fourthPoint.X, array, 28);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this._fourthPoint.Y, array, 32);
        return array;
    }
}
