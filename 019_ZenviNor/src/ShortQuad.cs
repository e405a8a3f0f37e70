/// <summary>
/// Contains four short values
/// </summary>
internal class ShortQuad : Element5
{
	private short headerValue;
	private short bodyValue;
	private short titleValue;
	private  short bottomHorizontalInsertValue;

	/// <summary>
	/// Gets the first value.
	/// </summary>
	public short Part1()
	{
		return this.headerValue;
	}

	/// <summary>
	/// Sets the first value.
	/// </summary>
	public void SetPart1(short value)
	{
		this.headerValue = value;
	}

	/// <summary>
	/// Gets the second value.
	/// </summary>
	public short Part2()
	{
		return this.bodyValue;
	}

	/// <summary>
	/// Sets the second value.
	/// </summary>
	public void SetPart2(short value)
	{
		this.bodyValue = value;
	}

	/// <summary>
	/// Gets the third value.
	/// </summary>
	public short Part3()
	{
		return this.titleValue;
	}

	/// <summary>
	/// Sets the third value.
	/// </summary>
	public void SetPart3(short value)
	{
		this.titleValue = value;
	}

	/// <summary>
	/// Gets the fourth value.
	/// </summary>
	public short Part4()
	{
		return this.bottomHorizontalInsertValue;
	}

	/// <summary>
	/// Sets the fourth value.
	/// </summary>
	public void SetPart4(short value)
	{
		this.bottomHorizontalInsertValue = value;
	}
}
