/// <summary>
/// Holds a key with start and end indexes, both -1 until set, plus a depth and a mark flag.
/// </summary>
internal sealed class AttributeEntry
{
	internal string Key;
	internal int StartIndex;
	internal int EndIndex;
	internal int Depth;
	internal bool IsMarked;

	internal AttributeEntry()
	{
		Key = null;
		StartIndex = -1;
		EndIndex = -1;
	}
}
