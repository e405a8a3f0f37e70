/// <summary>
/// Stores a double behind one flag bit: a set bit means 0.0 with nothing following, and a cleared
/// bit precedes the DoubleBitCodec encoding, whose end offset becomes Position. Because -0.0 equals
/// 0d, it is written as the flag.
/// </summary>
internal class BitPackedValue : CadObjectBase2
{
    public virtual double ReadValue()
    {
        double value = 0d;
        BitBuffer buffer = Buffer;
        if (buffer[Position++])
        {
            return value;
        }

        DoubleBitCodec codec = new DoubleBitCodec(Buffer, GetOffset());
        value = codec.ReadDouble();
        Position = codec.GetOffset();
        return value;
    }

    public virtual void WriteValue(double value)
    {
        if (value == 0d)
        {
            GetOwner().WriteBit(true);
            return;
        }

        GetOwner().WriteBit(false);
        DoubleBitCodec codec = new DoubleBitCodec(GetOwner());
        codec.WriteDouble(value);
    }
}
