/// <summary>
/// Holds a byte, a short and a uint, each read and written through its own plain getter and setter
/// with no checks.
/// </summary>
internal sealed class ValueHolder7
{
	private byte byteValue;

	private short shortValue;

	private uint uintValue;

	public byte GetByteValue()
	{
		return byteValue;
	}

	public void SetByteValue(byte A_1)
	{
		byteValue = A_1;
	}

	public short GetShortValue()
	{
		return shortValue;
	}

	public void SetShortValue(short A_1)
	{
		shortValue = A_1;
	}

	public uint GetUintValue()
	{
		return uintValue;
	}

	public void SetUintValue(uint A_1)
	{
		uintValue = A_1;
	}
}
