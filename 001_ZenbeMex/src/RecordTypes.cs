/// <summary>
/// Defines sixteen four-character record tags packed into uints with the first character in the
/// high byte, all computed once in the static constructor, along with a test for tags whose first
/// character is '%'.
/// </summary>
internal static class RecordTypes
{
	internal static readonly uint TableTag;

	internal static readonly uint GlyphSetOffsetTag;

	internal static readonly uint EqualTag;

	internal static readonly uint SectionTag;

	internal static readonly uint ColumnTag;

	internal static readonly uint HeaderTag;

	internal static readonly uint FooterTag;

	internal static readonly uint FootnoteTag;

	internal static readonly uint EndTag;

	internal static readonly uint AnnotationTag;

	internal static readonly uint HyperlinkTag;

	internal static readonly uint LinkTag;

	internal static readonly uint RecTag;

	internal static readonly uint EllTag;

	internal static readonly uint PicTag;

	internal static readonly uint ConTag;

	static RecordTypes()
	{
		TableTag = MakeFourCc('t', 'b', 'l', ' ');
		GlyphSetOffsetTag = MakeFourCc('g', 's', 'o', ' ');
		EqualTag = MakeFourCc('e', 'q', 'e', 'd');
		SectionTag = MakeFourCc('s', 'e', 'c', 'd');
		ColumnTag = MakeFourCc('c', 'o', 'l', 'd');
		HeaderTag = MakeFourCc('h', 'e', 'a', 'd');
		FooterTag = MakeFourCc('f', 'o', 'o', 't');
		FootnoteTag = MakeFourCc('f', 'n', ' ', ' ');
		EndTag = MakeFourCc('e', 'n', ' ', ' ');
		AnnotationTag = MakeFourCc('a', 't', 'n', 'o');
		HyperlinkTag = MakeFourCc('%', 'h', 'l', 'k');
		LinkTag = MakeFourCc('$', 'l', 'i', 'n');
		RecTag = MakeFourCc('$', 'r', 'e', 'c');
		EllTag = MakeFourCc('$', 'e', 'l', 'l');
		PicTag = MakeFourCc('$', 'p', 'i', 'c');
		ConTag = MakeFourCc('$', 'c', 'o', 'n');
	}

	/// <summary>
	/// The first character lands in the top byte, so 'f','n',' ',' ' gives 0x666E2020; only 8-bit
	/// characters keep to their own byte.
	/// </summary>
	internal static uint MakeFourCc(char first, char second, char third, char fourth)
	{
		return ((uint)first << 24) | ((uint)second << 16) | ((uint)third << 8) | fourth;
	}

	/// <summary>
	/// Tests the top byte for 37, the code of '%', so among these tags only HyperlinkTag qualifies.
	/// </summary>
	internal static bool IsPlaceholderTag(uint tag)
	{
		return tag >> 24 == 37;
	}
}
