using System;
using ZenviNor;

[StringValueAttribute]
internal sealed class DoubleArrayRecord : ContainerSegment
{
    private MeasureUnit measureUnit;

    private double[] values;

    public DoubleArrayRecord(CadName name, MeasureUnit unit, double[] items)
        : base(name)
    {
        if (items == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923334613));
        }
        measureUnit = unit;
        values = items;
    }

    public MeasureUnit GetSourceObject()
    {
        return measureUnit;
    }

    public void SetSourceObject(MeasureUnit value)
    {
        measureUnit = value;
    }

    public int GetValueCount()
    {
        int result = 0;
        if (GetValues() != null)
        {
            result = GetValues().Length;
        }
        return result;
    }

    public double[] GetValues()
    {
        return values;
    }

    public void SetValues(double[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783641));
        }
        values = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetPayloadSize()
    {
        return 1433290348;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetRecordCount()
    {
        return GetSize() + 4 + 4 + 8 * values.Length;
    }

    protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(1433290348));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes((int)GetSourceObject()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetValueCount()));
        if (values != null)
        {
            double[] array = values;
            foreach (double value in array)
            {
                stream.Write(BigEndianConverter.DoubleToBigEndianBytes(value));
            }
        }
    }
}
