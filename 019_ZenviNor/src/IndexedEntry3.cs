/// <summary>
/// Holds an index and its owning DibHeader, both fixed at construction and exposed only through
/// getters.
/// </summary>
internal sealed class IndexedEntry3
{
	private int index;

	private DibHeader owner;

	internal IndexedEntry3(int index, DibHeader owner)
	{
		this.index = index;
		this.owner = owner;
	}

	public int GetIndex()
	{
		return index;
	}

	public DibHeader GetOwner()
	{
		return owner;
	}
}
