/// <summary>
/// Labeled item storing an integer indent level, with no range checks.
/// </summary>
internal sealed class IndentState : LabeledItem
{
	private int indentLevel;

	internal int GetIndentLevel()
	{
		return indentLevel;
	}

	internal void SetIndentLevel(int level)
	{
		indentLevel = level;
	}
}
