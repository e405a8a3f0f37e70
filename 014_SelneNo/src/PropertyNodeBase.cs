/// <summary>
/// Converts the constructor's value once into a cached style key that subclasses read through
/// GetNodeCache.
/// </summary>
internal abstract class PropertyNodeBase : NamedCodecBase
{
	private readonly SizedStyleKey nodeCache;

	protected PropertyNodeBase(string format, ValueBase value)
		: base(format, value)
	{
		nodeCache = CssLength.FromCssValueOrKeyword(value);
	}

	protected SizedStyleKey GetNodeCache()
	{
		return nodeCache;
	}
}
