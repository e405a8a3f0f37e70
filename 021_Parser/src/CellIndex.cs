/// <summary>
/// Immutable wrapper around one integer cell index, set only by its constructor.
/// </summary>
[od]
internal struct CellIndex
{
	public CellIndex(int index)
	{
		this.Index = index;
	}
	public readonly int Index;
}
