/*
 * A record at level 1062 that holds a short weight and three floats, two offsets and a scale. All
 * four values are written big-endian in that order.
 */
using System.Runtime.CompilerServices;
using ZenviNor;
[StringValue]
internal sealed class GeometryRecord2 : BinaryRecord
{
    private short weight;
    private float offsetX;
    private float offsetY;
    private float scale;
    public GeometryRecord2()
    {
        Level = 1062;
    }

    [SpecialName]
    public override int GetBodyLength()
    {
        return 14;
    }

    [SpecialName]
    public override int GetFlags()
    {
        return 7;
    }

    public short GetWeight()
    {
        return weight;
    }

    public void SetWeight(short value)
    {
        weight = value;
    }

    public float GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(float value)
    {
        offsetX = value;
    }

    public float GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(float value)
    {
        offsetY = value;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }

    /// <summary>
    /// The field order here is the byte order in the output. Changing the order or the field types
    /// would no longer agree with the 14 reported by GetBodyLength.
    /// </summary>
    protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer container)
    {
        container.Write(BigEndianConverter.Int16ToBigEndianBytes(GetWeight()));
        container.Write(BigEndianConverter.SingleToBigEndianBytes(GetOffsetX()));
        container.Write(BigEndianConverter.SingleToBigEndianBytes(GetOffsetY()));
        container.Write(BigEndianConverter.SingleToBigEndianBytes(GetScale()));
    }
}
