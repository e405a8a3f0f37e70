/// <summary>
/// Immutable rectangle whose four edge coordinates are set once by the constructor and read back
/// through accessor methods; no ordering between the edges is checked.
/// </summary>
internal sealed class Bounds
{
	private readonly int left;

	private readonly int top;

	private readonly int right;

	private readonly int bottom;

	public Bounds(int left, int top, int right, int bottom)
	{
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
	}

	public int Left()
	{
		return left;
	}

	public int Top()
	{
		return top;
	}

	public int Right()
	{
		return right;
	}

	public int Bottom()
	{
		return bottom;
	}
}
