/// <summary>
/// Holds two integers and four bytes. Each is exposed only through its own get and set method pair,
/// which stores or returns the value as it is, with no range check or conversion. Nothing here ties
/// the six values to each other.
/// </summary>
internal sealed class ChannelState : IndexHolder7
{
	private int firstInt;
	private int secondInt;
	private byte firstByte;
	private byte secondByte;
	private byte thirdByte;
	private byte fourthByte;

	public int GetFirstInt()
	{
		return firstInt;
	}

	public void SetFirstInt(int value)
	{
		firstInt = value;
	}

	public int GetSecondInt()
	{
		return secondInt;
	}

	public void SetSecondInt(int value)
	{
		secondInt = value;
	}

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

	public byte GetThirdByte()
	{
		return thirdByte;
	}

	public void SetThirdByte(byte value)
	{
		thirdByte = value;
	}

	public byte GetFourthByte()
	{
		return fourthByte;
	}

	public void SetFourthByte(byte value)
	{
		fourthByte = value;
	}
}
