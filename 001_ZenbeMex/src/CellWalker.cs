/// <summary>
/// Walks every cell of the document's grid row by row. WalkCells takes the bounds from
/// UnitSize(null), moves the document to each cell with ValidateOffset(column, row) and then calls
/// Visit. Subclasses supply Visit, Begin, BeginRegion and Release, and the finalizer calls Release.
/// </summary>
internal abstract class CellWalker
{
	protected internal ITabCollection document;

	protected internal int cursorX;

	protected internal int cursorY;

	~CellWalker()
	{
		Release();
	}

	public virtual void WalkCells()
	{
		Layout2 layout = ((IIndexCollection)document).UnitSize(null);
		for (int row = 0; row < layout.esyb; row++)
		{
			for (int column = 0; column < layout.esya; column++)
			{
				((IIndexCollection)document).ValidateOffset(column, row);
				Visit();
			}
		}
	}

	public abstract void Begin();

	public abstract void Release();

	public abstract void Visit();

	public abstract void BeginRegion(int x, int y, int width, int height);
}
