internal sealed partial class BookmarkReader : StyleSourceBase
{
	/// <summary>
	/// Returns a new reader over the given style source; nothing else is set up.
	/// </summary>
	internal static BookmarkReader Create(StyleSource source)
	{
		return new BookmarkReader(source);
	}
	/// <summary>
	/// Reads the bookmark level through the base metric lookup, so the value comes back as a
	/// CssLength rather than as a raw value.
	/// </summary>
	public CssLength GetLevel()
	{
		return this.GetMetric(CssProperty.BookmarkLevel);
	}
	public NamedItem GetTarget()
	{
		return NamedItem.Create(this.GetValue(CssProperty.BookmarkTarget));
	}
	public NodeCollection GetLabel()
	{
		return NodeCollection.Create(this.GetValue(CssProperty.BookmarkLabel));
	}
}
