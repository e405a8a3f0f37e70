/// <summary>
/// A plain holder for a read mode and a short index, each with a getter and a setter that store the
/// value without checking it.
/// </summary>
internal sealed class IndexedBrushEntry : RecordBase3
{
    private ReadMode brush;

	private short index;

	internal ReadMode GetBrush()
	{
		return brush;
	}

	internal void SetBrush(ReadMode pathGradientOptions)
	{
		brush = pathGradientOptions;
	}

	internal short GetIndex()
	{
		return index;
	}

	internal void SetIndex(short verticalAlignment)
	{
		index = verticalAlignment;
	}
}
