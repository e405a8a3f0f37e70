/// <summary>
/// Represents a sequence of 4 integers.
/// </summary>
internal sealed class IndexSet2 : HeaderBase
{
	public int GetFirstIndex()
	{
		return this.firstIndex;
	}

	/// <summary>
	/// Each setter stores its argument unchanged, with no range check.
	/// </summary>
	public void SetFirstIndex(int x)
	{
		this.firstIndex = x;
	}

	public int GetSecondIndex()
	{
		return this.secondIndex;
	}

	public void SetSecondIndex(int y)
	{
		this.secondIndex = y;
	}

	public int GetThirdIndex()
	{
		return this.thirdIndex;
	}

	/// <summary>
	/// The parameters named width and height are stored in the third and fourth fields.
	/// </summary>
	public void SetThirdIndex(int width)
	{
		this.thirdIndex = width;
	}

	public int GetFourthIndex()
	{
		return this.fourthIndex;
	}

	public void SetFourthIndex(int height)
	{
		this.fourthIndex = height;
	}

	/// <summary>
	/// The four values are independent plain fields and stay 0 until they are set.
	/// </summary>
	private int firstIndex;

	private int secondIndex;

	private int thirdIndex;

	private int fourthIndex;
}
