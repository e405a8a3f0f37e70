/*
 * Holds three integer points plus closed and filled flags, parsed from and written to a byte
 * payload. The payload is a 2-byte big-endian kind code followed by each point's X and Y as
 * big-endian 32-bit integers, 26 bytes in all. The constructor decodes the kind into the two
 * flags, and get_Data maps the flags back to the same four kinds. The float accessors convert
 * through FixedPointCodec.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class TriangleRecord : SerializableBlock
{
    private bool isClosed;
    private bool isFilled;
    private Point[] points;

    public TriangleRecord(byte[] bytes)
    {
        // Needs at least 26 bytes; an unknown kind throws before any point is read.
        switch ((BlockKind3)BigEndianConverter.ReadInt16BigEndian(bytes, 0))
        {
            case BlockKind3.ClosedFilled:
                this.isClosed = true;
                this.isFilled = true;
                break;
            case BlockKind3.ClosedUnfilled:
                this.isClosed = true;
                this.isFilled = false;
                break;
            case BlockKind3.OpenFilled:
                this.isClosed = false;
                this.isFilled = true;
                break;
            case BlockKind3.OpenUnfilled:
                this.isClosed = false;
                this.isFilled = false;
                break;
            default:
                throw new ArgumentException("invalid arc type");
        }

        // Allocates through the length-checked setter so the loop always fills exactly three
        // points.
        SetPoints(new Point[3]);
        var pos = 2;
        for (int i = 0; i < this.points.Length; i++)
        {
            // Point i is at offset 2 + 8*i; for example, point 1 has X at 10 and Y at 14.
            var x = BigEndianConverter.ReadInt32BigEndian(bytes, pos);
            pos += 4;
            var y = BigEndianConverter.ReadInt32BigEndian(bytes, pos);
            this.points[i] = new Point(x, y);
            pos += 4;
        }
    }

    public PointF[] GetPointsF()
    {
        PointF[] pointFArray = FixedPointCodec.Decode(GetPoints());
        return pointFArray;
    }

    public void SetPointsF(PointF[] arc)
    {
        this.points = FixedPointCodec.Encode(arc);
    }

    public Point[] GetPoints()
    {
        return this.points;
    }

    public void SetPoints(Point[] relativeArc)
    {
        if (relativeArc.Length != 3)
            throw new ArgumentException("arc should contain three points");
        this.points = relativeArc;
    }

    public bool GetIsClosed()
    {
        return this.isClosed;
    }

    public void SetIsClosed(bool clockwise)
    {
        this.isClosed = clockwise;
    }

    public bool GetIsFilled()
    {
        return this.isFilled;
    }

    public void SetIsFilled(bool orient)
    {
        this.isFilled = orient;
    }

    public bool GetIsOpen()
    {
        return !this.isClosed;
    }

    /// <summary>
    /// Stores the inverse, so passing true clears isClosed.
    /// </summary>
    public void SetIsOpen(bool counterClockwise)
    {
        this.isClosed = !counterClockwise;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BlockKind3 get_Data()
    {
        if (this.isClosed)
            return this.isFilled ? BlockKind3.ClosedFilled : BlockKind3.ClosedUnfilled;
        return this.isFilled ? BlockKind3.OpenFilled : BlockKind3.OpenUnfilled;
    }

    internal override byte[] GetPayloadBytes()
    {
        byte[] dst = new byte[this.GetHeaderSize()];
        // Only the low byte of the kind is written and byte 0 stays zero, so a round trip holds
        // for kind values below 256.
        dst[1] = (byte)get_Data();
        for (int index = 0; index < 3; ++index)
        {
            var num1 = BigEndianConverter.Int32ToBigEndianBytes(this.points[index].X);
            // Same 2 + 8*index layout the constructor reads, with Y 4 bytes after X.
            Buffer.BlockCopy((Array)num1, 0, (Array)dst, 2 + 8 * index, num1.Length);
            var num2 = BigEndianConverter.Int32ToBigEndianBytes(this.points[index].Y);
            Buffer.BlockCopy((Array)num2, 0, (Array)dst, 2 + 4 + 8 * index, num2.Length);
        }

        return dst;
    }
}
