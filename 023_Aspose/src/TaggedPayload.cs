/// <summary>
/// An immutable pairing of an object with a CacheKind tag, both set by the constructor.
/// </summary>
internal sealed class TaggedPayload
{
	private readonly object payload;
	private readonly CacheKind tag;

	public TaggedPayload(object payload, CacheKind tag)
	{
		this.payload = payload;
		this.tag = tag;
	}

	public object GetPayload()
	{
		return this.payload;
	}

	public CacheKind GetTag()
	{
		return this.tag;
	}
}
