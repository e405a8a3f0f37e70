/// <summary>
/// Reads a double through DoubleBitCodec from bmul at GetOffset(), saving the advanced offset in
/// bmum, and writes through the owner's codec.
/// </summary>
internal sealed class DoubleValueRecord : BitPackedValue
{
	public override double ReadValue()
	{
		DoubleBitCodec codec = new DoubleBitCodec(bmul, GetOffset());
		double value = codec.ReadDouble();
		bmum = codec.GetOffset();
		return value;
	}

	public override void WriteValue(double value)
	{
		DoubleBitCodec codec = new DoubleBitCodec(GetOwner());
		codec.WriteDouble(value);
	}
}
