/// <summary>
/// Immutable pair of zero-based row and column positions, with Start returning the row and End the
/// column. Two instances are equal when both values match. MatchesRange compares the same pair
/// against a DocumentNode's ajkz and ajla values.
/// </summary>
internal class Border2 : BitmapSourceBase
{
	private readonly long columnPos;
	private readonly long rowPos;

	internal Border2(long rowPos, long columnPos)
	{
		this.rowPos = rowPos;
		this.columnPos = columnPos;
	}

	internal long Start()
	{
		return rowPos;
	}

	internal long End()
	{
		return columnPos;
	}

	public override string ToString()
	{
		return "row: " + Start() + ", column: " + End() + " (0-relative)";
	}

	public override bool Equals(object obj)
	{
		Border2 coords = obj as Border2;

		if (coords == null)
			return false;

		return Start() == coords.Start() && End() == coords.End();
	}

	public override int GetHashCode()
	{
		return Start().GetHashCode() ^ Start().GetHashCode();
	}

    internal bool MatchesRange(DocumentNode tableCoords)
    {
        return (Start() == tableCoords.ajkz()) & (End() == tableCoords.ajla());
    }
}
