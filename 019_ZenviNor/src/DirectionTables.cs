/// <summary>
/// Maps a SelectionMode to a label and a sign by using its integer value as an index into two
/// parallel three-entry arrays.
/// </summary>
internal sealed class DirectionTables

{
	private static string[] labels;

	private static int[] signs;

	static DirectionTables()
	{
		DirectionTables.labels = new string[] { "cut", "center", "set" };
		DirectionTables.signs = new int[] { -1, 0, 1 };
	}

	public static string GetLabel(SelectionMode index)
	{
		return DirectionTables.labels[(int)index];
	}

	public static int GetSign(SelectionMode index)
	{
		return DirectionTables.signs[(int)index];
	}
}
