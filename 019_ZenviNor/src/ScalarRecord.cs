/// <summary>
/// A binary record carrying one int and one double, written big-endian as 4 bytes then 8 bytes,
/// which matches the 12-byte body length it reports. The constructor fixes its level, and the flags
/// getter returns a constant.
/// </summary>
[StringValue]
sealed class ScalarRecord : BinaryRecord
{
    int intValue;
    double doubleValue;

    public ScalarRecord()
    {
        Level = 1064;
    }

    public override int GetBodyLength()
    {
        return 12;
    }
    public override int GetFlags()
    {
        return 8;
    }
    public int GetIntValue() => intValue;
    public void SetIntValue(int value)
    {
        intValue = value;
    }
    public double GetDoubleValue() => doubleValue;
    public void SetDoubleValue(double value)
    {
        doubleValue = value;
    }
    protected override void WriteBody(ZenviNor.StreamContainer stream)
    {
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetIntValue()));
        stream.Write(BigEndianConverter.DoubleToBigEndianBytes(GetDoubleValue()));
    }
}
