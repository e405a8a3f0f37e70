/// <summary>
/// Holds four 16-bit values behind plain getters and setters with no checks; the constructor only
/// forwards its argument to RecordBase4, so all four start at zero.
/// </summary>
internal sealed class ShortQuad3 : RecordBase4
{
	private short first;

	private short second;

	private short third;

	private short fourth;

	internal ShortQuad3(RecordBase4 hUq)
		: base(hUq)
	{
	}

	internal short GetFirst()
	{
		return first;
	}

	internal void SetFirst(short first)
	{
		this.first = first;
	}

	internal short GetSecond()
	{
		return second;
	}

	internal void SetSecond(short second)
	{
		this.second = second;
	}

	internal short GetThird()
	{
		return third;
	}

	internal void SetThird(short third)
	{
		this.third = third;
	}

	internal short GetFourth()
	{
		return fourth;
	}

	internal void SetFourth(short fourth)
	{
		this.fourth = fourth;
	}
}
