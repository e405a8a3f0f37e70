/*
 * Holds a 2D point as two doubles and serializes it as a chunk. After the header written by
 * WriteOwnHeader, the body is X then Y, each an 8-byte big-endian double. The byte-array
 * constructor reads that same 16-byte layout, with X at offset 0 and Y at offset 8, so the bytes
 * written after the header can be passed back to it.
 */
using System;
using ZenviNor;

/// <summary>
/// 2D Position value type
/// </summary>
[StringValue]
internal sealed class CoordinatePoint2 : ChunkDescriptor
{
    private double xValue;
    private double yValue;

    public CoordinatePoint2(double x, double y)
    {
        this.SetX(x);
        this.SetY(y);
    }

    public CoordinatePoint2(byte[] data)
    {
        // Any length other than 16 throws, so a short or padded body is rejected rather than
        // partly read.
        if (data.Length != 16)
        {
            throw new global::FormatException(ResourceStrings2.GetString(-923666937));
        }

        this.SetX(BigEndianConverter.ReadDoubleBigEndian(data, 0));
        this.SetY(BigEndianConverter.ReadDoubleBigEndian(data, 8));
    }

    /// <summary>
    /// x coordinate
    /// </summary>
    public double GetX()
    {
        return this.xValue;
    }

    /// <summary>
    /// x coordinate
    /// </summary>
    public void SetX(double value)
    {
        this.xValue = value;
    }

    /// <summary>
    /// y coordinate
    /// </summary>
    public double GetY()
    {
        return this.yValue;
    }

    /// <summary>
    /// y coordinate
    /// </summary>
    public void SetY(double value)
    {
        this.yValue = value;
    }

    /// <summary>
    /// These four overrides return fixed constants, the same for every instance whatever its
    /// coordinates.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetId()
    {
        return 943868237;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSize()
    {
        return 1719169648;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetCrc()
    {
        return 16;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags()
    {
        return 5;
    }

    public override void WriteBody(StreamContainer data, int version)
    {
        this.WriteOwnHeader(data);
        var x = BigEndianConverter.DoubleToBigEndianBytes(this.GetX());
        var y = BigEndianConverter.DoubleToBigEndianBytes(this.GetY());
        data.Write(x);
        data.Write(y);
    }
}
