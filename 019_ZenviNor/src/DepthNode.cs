/// <summary>
/// Adds a settable integer depth, zero by default, to ImageWrapper2.
/// </summary>
internal abstract class DepthNode : ImageWrapper2
{
	private int depth;

	public int GetDepth()
	{
		return depth;
	}

	public void SetDepth(int value)
	{
		depth = value;
	}
}
