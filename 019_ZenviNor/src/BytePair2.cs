/// <summary>
/// Mutable value type holding two independent bytes, each read and written through its own getter
/// and setter.
/// </summary>
internal struct BytePair2
{
	private byte firstByte;

	private byte secondByte;

	public byte GetFirstByte()
	{
		return firstByte;
	}

	public void SetFirstByte(byte value)
	{
		firstByte = value;
	}

	public byte GetSecondByte()
	{
		return secondByte;
	}

	public void SetSecondByte(byte value)
	{
		secondByte = value;
	}
}
