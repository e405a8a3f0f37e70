/// <summary>
/// Lazily creates one XmlEmitter over the entry's stream and reuses it afterwards.
/// </summary>
internal sealed class CachedComponent : FileEntry
{
	private XmlEmitter cache;

	internal XmlEmitter GetCache()
	{
		if (cache == null)
		{
			cache = new XmlEmitter(base.GetStream(), false);
		}
		return cache;
	}
}
