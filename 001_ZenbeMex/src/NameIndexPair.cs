/// <summary>
/// Immutable pair of a name and an integer index, set once by the constructor and read through
/// getters.
/// </summary>
internal sealed class NameIndexPair
{
	private readonly string name;

	private readonly int index;

	internal NameIndexPair(string name, int index)
	{
		this.name = name;
		this.index = index;
	}

	internal string Name()
	{
		return name;
	}

	internal int Index()
	{
		return index;
	}
}
