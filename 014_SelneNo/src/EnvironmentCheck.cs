internal sealed partial class EnvironmentCheck : NamespacedNameBase
{
	public override string GetLabel()
	{
		return StringDecoder.DecodeString(312676437) + __na78af494edecc66dde0e340c() + StringDecoder.DecodeString(312676375) + GetCategory() + StringDecoder.DecodeString(312676450);
	}

	/// <summary>
	/// True only if the store has a qualified name, the category is non-empty, and the resolved
	/// name contains the category. The empty check matters because every string contains the empty
	/// string.
	/// </summary>
	public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore store, string value)
	{
		if (!HasQualifiedName(store))
		{
			return false;
		}
		if (string.IsNullOrEmpty(GetCategory()))
		{
			return false;
		}
		string text = ResolveQualifiedName(store);
		if (text.Length == 0)
		{
			return false;
		}
		return text.Contains(GetCategory());
	}
}
