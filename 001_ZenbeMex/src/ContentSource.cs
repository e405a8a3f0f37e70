internal abstract class ContentSource : iib
{
	/// <summary>
	/// Initializes a new instance of the ContentSource class.
	/// </summary>
	protected ContentSource()
	{
	}
	/// <summary>
	/// Returns the shared empty instance.
	/// </summary>
	public static ContentSource Empty()
	{
		// Always the same shared instance, so callers share one object rather than allocating.
		return WildcardMatcher.Instance;
	}
	/// <summary>
	/// Creates an instance over the specified source.
	/// </summary>
	public static ContentSource FromSource(rrz source)
	{
		return new WildcardMatcher(source);
	}
	/// <summary>
	/// Creates an instance over the specified items.
	/// </summary>
	public static ContentSource FromItems(apj[] items)
	{
		// The items are wrapped in a new source before a matcher is built.
		return new WildcardMatcher(new rrz(items));
	}
}
