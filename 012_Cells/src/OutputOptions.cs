/// <summary>
/// Holds a label, text, position, size and style; the three index fields start at -1.
/// </summary>
internal sealed class OutputOptions
{
	internal string Label;

	internal string Text;

	internal int Width;

	internal int Height;

	internal int Left;

	internal int Top;

	internal int Style;

	internal int StartIndex = -1;

	internal int EndIndex = -1;

	internal int PageIndex = -1;
}
