/// <summary>
/// Immutable pair of a ParagraphStyleRecord and an integer index, both set once in the constructor.
/// </summary>
internal sealed class PathIndex
{
	private readonly ParagraphStyleRecord path;

	private readonly int index;

	internal ParagraphStyleRecord GetPath()
	{
		return path;
	}

	internal int GetIndex()
	{
		return index;
	}

	internal PathIndex(ParagraphStyleRecord path, int index)
	{
		this.path = path;
		this.index = index;
	}
}
