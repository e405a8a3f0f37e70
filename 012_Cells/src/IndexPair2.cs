/// <summary>
/// A line and column position that converts to and from text.
/// </summary>
internal sealed class IndexPair2 : ControlProperties
{
	internal int Line;
	internal int Column;

	internal IndexPair2()
	{
		format = FileFormat.CellIndex;
	}

	/// <summary>
	/// Returns the same instance when it already is an IndexPair2; otherwise it copies the
	/// properties into a new one.
	/// </summary>
	internal static IndexPair2 Wrap(ControlProperties properties)
	{
		IndexPair2 result = properties as IndexPair2;
		if (result != null)
		{
			return result;
		}
		result = new IndexPair2();
		result.CopyFrom(properties);
		return result;
	}

	public string ToText()
	{
		// Text form comes from DateConverter3.ToCellName over Line and Column.
		return DateConverter3.ToCellName(Line, Column);
	}

	public void Parse(string text)
	{
		// Overwrites both Line and Column with whatever ParseCellName produces.
		DateConverter3.ParseCellName(text, out Line, out Column);
	}
}
