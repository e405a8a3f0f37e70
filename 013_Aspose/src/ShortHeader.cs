/// <summary>
/// Stores five signed 16-bit values and a payload for an element through plain getters and setters,
/// and adds one size test against base-class values.
/// </summary>
internal sealed class ShortHeader : ElementBase2
{
	private short left;

	private short top;

	private short width;

	private short height;

	private short depth;

	private Payload2 payload;

	public ShortHeader(StateBase rhs) : base(rhs)
	{
	}

	internal short GetLeft()
	{
		return left;
	}

	internal void SetLeft(short value)
	{
		left = value;
	}

	internal short GetTop()
	{
		return top;
	}

	internal void SetTop(short value)
	{
		top = value;
	}

	internal short GetWidth()
	{
		return width;
	}

	internal void SetWidth(short value)
	{
		width = value;
	}

	internal short GetHeight()
	{
		return height;
	}

	internal void SetHeight(short value)
	{
		height = value;
	}

	internal short GetDepth()
	{
		return depth;
	}

	internal void SetDepth(short value)
	{
		depth = value;
	}

	internal Payload2 GetPayload()
	{
		return payload;
	}

	internal void SetPayload(Payload2 value)
	{
		payload = value;
	}

	internal bool HasValidSize()
	{
		// True when ixy() differs from the high byte of ixz() plus 3; for ixz() of 0x0500 the
		// compared value is 5 + 3 = 8.
		return ixy() != ((ushort)ixz() >> 8) + 3;
	}
}
