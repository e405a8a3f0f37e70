/// <summary>
/// Holds a component with a start and a count, all fixed at construction.
/// </summary>
internal sealed class ChunkRange : RangeBase3
{
	private readonly ComponentInfo2 component;

	private readonly int start;

	private readonly int count;

	public ChunkRange(ComponentInfo2 d, int v, int c)
	{
		component = d;
		start = v;
		count = c;
	}
}
