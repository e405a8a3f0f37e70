/// <exclude />
sealed class IntArrayView
{
	private readonly ShapeDrawing drawing;

	internal IntArrayView(ShapeDrawing drawing)
	{
		this.drawing = drawing;
	}

	/// <summary>
	/// A missing ueg array reads as length 0, but the indexer has no such check and reads ueg
	/// directly.
	/// </summary>
	public int GetLength()
	{
		if (this.drawing.ueg == null)
		{
			return 0;
		}
		return this.drawing.ueg.Length;
	}

	[System.Runtime.CompilerServices.IndexerName("Item")]
	public int this[int index]
	{
		get
		{
			return this.drawing.ueg[index];
		}
	}
}
