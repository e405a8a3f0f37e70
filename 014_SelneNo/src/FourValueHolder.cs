/// <summary>
/// Holds four independent unsigned 32-bit values, each read and written through its own getter and
/// setter pair; no validation or relationship between them is enforced, and all start at zero.
/// </summary>
internal sealed class FourValueHolder
{
	private uint firstValue;

	private uint secondValue;

	private uint thirdValue;

	private uint fourthValue;

	public uint GetFirstValue()
	{
		return firstValue;
	}

	public void SetFirstValue(uint value)
	{
		firstValue = value;
	}

	public uint GetSecondValue()
	{
		return secondValue;
	}

	public void SetSecondValue(uint value)
	{
		secondValue = value;
	}

	public uint GetThirdValue()
	{
		return thirdValue;
	}

	public void SetThirdValue(uint value)
	{
		thirdValue = value;
	}

	public uint GetFourthValue()
	{
		return fourthValue;
	}

	public void SetFourthValue(uint value)
	{
		fourthValue = value;
	}
}
