internal sealed partial class BoundedIntRange : BaseMarker
{
	/// <summary>
	/// Passes i to ryq first, then j to ryr.
	/// </summary>
	public BoundedIntRange(int i, int j)
	{
		this.ryq(i);
		this.ryr(j);
	}

	private int start;

	private int end;
}
