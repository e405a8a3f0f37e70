/// <summary>
/// A record whose two constructors pass their arguments to the base; GetItems returns the stored
/// pixel-loader list, and GetDisplayName returns a fixed string.
/// </summary>
internal sealed class HeaderBlock : BaseRecord
{
	private RecordList<PlaceholderPixelLoader> _items;

	internal HeaderBlock(FontFile fontFile, TrueTypeFont font)
		: base(fontFile, font)
	{
	}

	internal HeaderBlock(LayoutContext context, uint tag, uint offset, uint length)
		: base(context, tag, offset, length)
	{
	}

	public static string GetDisplayName()
	{
		return "[]";
	}

	public RecordList<PlaceholderPixelLoader> GetItems()
	{
		return _items;
	}
}
