/// <summary>
/// Mutable set of four public text-style flags: bold, italic, underline and strikethrough.
/// </summary>
internal sealed class Id3Flags
{
	public bool IsBold;

	public bool IsItalic;

	public bool IsUnderline;

	public bool IsStrikethrough;
}
