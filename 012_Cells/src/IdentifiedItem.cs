/// <summary>
/// Base for items that take a numeric id from their context when built. If a subclass overrides
/// GetKind to return something other than None, the item also gets a name, built on the first
/// GetCachedName call and then kept. The name is the kind's resource prefix plus one more than the
/// context's current count of that kind. Subclasses implement Process to write themselves out.
/// </summary>
internal abstract class IdentifiedItem
{
	[TrackedAttribute]
	protected ElementContext2 Source;

	private string cachedName;

	private int baseId;

	[ToggleAttribute(true)]
	public abstract void Process(ITableWriter fileBlock);

	internal IdentifiedItem(ElementContext2 context)
	{
		Source = context;
		baseId = context.afgv();
	}

	internal int GetBaseId()
	{
		return baseId;
	}

	internal string GetIdText()
	{
		return baseId.ToString() + StringPool.Lookup(-187830954);
	}

	internal bool HasKind()
	{
		return GetKind() != Kind3.None;
	}

	internal string GetCachedName()
	{
		if (HasKind() && cachedName == null)
		{
			cachedName = BuildName();
		}
		return cachedName;
	}

	internal virtual Kind3 GetKind()
	{
		return Kind3.None;
	}

	[ToggleAttribute(true)]
	internal virtual string BuildName()
	{
		if (!HasKind())
		{
			throw ErrorFactory.bwjh(ErrorKind.InvalidData, StringPool.Lookup(-187830949));
		}
		string prefix = ResourceRegistry2.GetResourcePrefix(GetKind());
		return prefix + (Source.afgx().CountResources(GetKind()) + 1).ToString();
	}
}
