/// <summary>
/// Abstract AreaCollection reader whose instances each own one NullableIntMap, created at
/// construction and exposed through GetCache.
/// </summary>
internal abstract class ChildBase: ContentReaderBase<AreaCollection>
{
	private readonly NullableIntMap cache;
	public abstract string GetDisplayName();
	protected ChildBase()
	{
		cache = new NullableIntMap();
	}
	public NullableIntMap GetCache()
	{
		ChildBase owner = this;
		return owner.cache;
	}
}
