/// <summary>
/// Holds five 16-bit values and one ExtraData2 payload behind plain get/set pairs that do no
/// checks, plus one test that compares two values the base type supplies.
/// </summary>
internal sealed class BitmapHeader2 : IRectangleBase
{
	private short firstValue;

	private short secondValue;

	private short thirdValue;

	private short fourthValue;

	private short fifthValue;

	private ExtraData2 payload;

	public BitmapHeader2(ParentState parent)
		: base(parent)
	{
	}

	internal short GetFirstValue()
	{
		return firstValue;
	}

	internal void SetFirstValue(short value)
	{
		firstValue = value;
	}

	internal short GetSecondValue()
	{
		return secondValue;
	}

	internal void SetSecondValue(short value)
	{
		secondValue = value;
	}

	internal short GetThirdValue()
	{
		return thirdValue;
	}

	internal void SetThirdValue(short value)
	{
		thirdValue = value;
	}

	internal short GetFourthValue()
	{
		return fourthValue;
	}

	internal void SetFourthValue(short value)
	{
		fourthValue = value;
	}

	internal short GetFifthValue()
	{
		return fifthValue;
	}

	internal void SetFifthValue(short value)
	{
		fifthValue = value;
	}

	internal ExtraData2 GetPayload()
	{
		return payload;
	}

	internal void SetPayload(ExtraData2 value)
	{
		payload = value;
	}

	/// <summary>
	/// Returns true when jpw() differs from the high byte of jpx()'s low 16 bits plus 3. For jpx()
	/// = 0x0500 the target is 5 + 3 = 8, so only jpw() = 8 gives false.
	/// </summary>
	internal bool IsVersionValid()
	{
		return (long)(ulong)jpw() != ((ushort)jpx() >> 8) + 3;
	}
}
