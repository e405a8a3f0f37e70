/// <summary>
/// Record built from bytes and tagged DoubleValue; Reset reads one double from those bytes and
/// stores it.
/// </summary>
internal sealed class DoubleRecord : ByteStreamReader3
{
	private double doubleValue;

	public DoubleRecord(byte[] data)
		: base(data)
	{
		SetOwner(RecordKind2.DoubleValue);
	}

	public double GetDoubleValue()
	{
		return doubleValue;
	}

	public void SetDoubleValue(double value)
	{
		doubleValue = value;
	}

	public override void Reset()
	{
		SetDoubleValue(ReadDouble());
	}
}
