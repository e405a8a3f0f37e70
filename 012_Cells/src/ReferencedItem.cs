/// <summary>
/// Pairs a DrawingGroup with an int index, set at construction and returned unchanged by the
/// getters.
/// </summary>
internal sealed class ReferencedItem
{
	private DrawingGroup target;

	private int index;

	internal ReferencedItem(DrawingGroup target, int index)
	{
		this.target = target;
		this.index = index;
	}

	internal DrawingGroup GetTarget()
	{
		return target;
	}

	internal int GetIndex()
	{
		return index;
	}
}
