/// <summary>
/// Holds four edge coordinates and two flags for whether the left and top edges are present, all
/// fixed at construction. Only the marked flag can change, through SetMarked, so callers can tag an
/// instance after it is built.
/// </summary>
internal sealed class EdgeInfo
{
	private readonly int right;

	private readonly int bottom;

	private readonly int left;

	private readonly int top;

	private readonly bool hasLeftEdge;

	private readonly bool hasTopEdge;

	private bool isMarked;

	internal EdgeInfo(int left, int top, int right, int bottom, bool hasLeftEdge, bool hasTopEdge)
	{
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
		this.hasLeftEdge = hasLeftEdge;
		this.hasTopEdge = hasTopEdge;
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

	public bool HasLeftEdge()
	{
		return hasLeftEdge;
	}

	public bool HasTopEdge()
	{
		return hasTopEdge;
	}

	public bool IsMarked()
	{
		return isMarked;
	}

	public void SetMarked(bool value)
	{
		isMarked = value;
	}
}
