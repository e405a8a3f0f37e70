/// <summary>
/// Holds a tag record that carries three integer values and converts between doubles and 16.16
/// fixed-point numbers. The constructor passes the raw buffer to the base record, then reads the
/// three values at offsets 8, 12 and 16 from the record start, four bytes apart. WriteValues writes
/// them back in the same order, four bytes each.
/// </summary>
internal class FixedValueRecord : TagRecord
{
    public long FirstValue;
    public long SecondValue;
    public long ThirdValue;

    protected internal FixedValueRecord(int type, byte[] data, int offset, int length) : base(type, data, offset, length)
    {
        FirstValue = BinaryRecord.ReadInt(data, offset + 8);
        SecondValue = BinaryRecord.ReadInt(data, offset + 12);
        ThirdValue = BinaryRecord.ReadInt(data, offset + 16);
    }

    /// <summary>
    /// Scales by 65536 and rounds half up with Floor(x + 0.5): 1.5 gives Floor(98304.5) = 98304,
    /// and -0.25 gives Floor(-16383.5) = -16384.
    /// </summary>
    public static long ToFixed(double value)
    {
        return (long)System.Math.Floor(value * 65536.0 + 0.5);
    }

    /// <summary>
    /// Inverse of ToFixed, with no rounding, so 98304 gives 1.5.
    /// </summary>
    public static double ToDouble(long value)
    {
        return value / 65536.0;
    }

    public override string ToString()
    {
        return StringTable2.Lookup(-2076716280) + 
               base.ToString() + 
               StringTable2.Lookup(-2076844192) + 
               FirstValue + 
               StringTable2.Lookup(-2076844183) + 
               SecondValue + 
               StringTable2.Lookup(-2076844183) + 
               ThirdValue + 
               StringTable2.Lookup(-2076491301);
    }

    /// <summary>
    /// Only the first four bytes of each converted value are written, which matches the four-byte
    /// spacing the constructor reads.
    /// </summary>
    public virtual void WriteValues(System.IO.Stream stream)
    {
        byte[] first = BinaryRecord.ToBytesLong(FirstValue);
        byte[] second = BinaryRecord.ToBytesLong(SecondValue);
        byte[] third = BinaryRecord.ToBytesLong(ThirdValue);

        stream.Write(first, 0, 4);
        stream.Write(second, 0, 4);
        stream.Write(third, 0, 4);
    }
}
