/// <summary>
/// Holds a numeric id plus an ItemKey and a free tag for one resource node, and turns the id into a
/// name through NameLookup using the node's kind and name table. Equality and hashing use only the
/// id, so value and tag never affect matching.
/// </summary>
internal sealed class CacheKey7
{
	private readonly ResourceNode resource;

	private uint id;

	private ItemKey value;

	private object tag;

	internal CacheKey7(ResourceNode fontStream)
	{
		this.resource = fontStream;
	}

	public string ToText()
	{
		return this.ResolveName();
	}

	private string ResolveName()
	{
		uint currentId = this.GetId();
		ItemKind2 encoding = this.resource.GetKind();
		return NameLookup.ToLookupName(currentId, encoding, this.resource.Names);
	}

	public uint GetId()
	{
		return this.id;
	}

	internal void SetId(uint oentry)
	{
		this.id = oentry;
	}

	public ItemKey GetValue()
	{
		return this.value;
	}

	internal void SetValue(ItemKey value)
	{
		this.value = value;
	}

	public object GetTag()
	{
		return this.tag;
	}

	public void SetTag(object value)
	{
		this.tag = value;
	}

	public override bool Equals(object o1)
	{
		CacheKey7 other = o1 as CacheKey7;
		return other != null && other.GetId() == this.GetId();
	}

	public override int GetHashCode()
	{
		// A uint id above int.MaxValue wraps to a negative hash, e.g. 4294967295 gives -1.
		return (int)this.GetId();
	}
}
