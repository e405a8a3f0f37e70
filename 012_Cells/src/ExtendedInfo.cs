/// <summary>
/// Holds a resource, three strings, and three positions that stay at -1 until set.
/// </summary>
internal sealed class ExtendedInfo
{
	internal CellFormat7 Resource;
	internal string Title;
	internal string Description;
	internal string Label;
	internal int StartIndex = -1;
	internal int EndIndex = -1;
	internal int Anchor = -1;
}
