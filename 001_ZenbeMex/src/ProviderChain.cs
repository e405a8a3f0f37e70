/// <summary>
/// Holds type resolvers in a read-only ordered list and acts as a single resolver. ResolveType asks
/// each provider in insertion order and returns the first non-null CallState. AddProvider skips
/// null and EmptyTypeResolver entries and flattens nested chains. The chain counts as blocked only
/// when every member is.
/// </summary>
internal class ProviderChain : ProviderList<ITypeResolver2>, ITypeResolver2, IBlockChecker
{
	public ProviderChain() : base(null)
	{
	}
	public override bool IsReadOnly
	{
		get
		{
			return true;
		}
	}
	protected override void ClearItems()
	{
		// Clearing is refused by calling Diagnostics2.ThrowReadOnly.
		Diagnostics2.ThrowReadOnly();
	}
	public CallState ResolveType(System.Type type, SerializationContext context)
	{
		foreach (ITypeResolver2 provider in base.InnerList)
		{
			CallState state = provider.ResolveType(type, context);
			if (state != null)
			{
				return state;
			}
		}
		return null;
	}
	internal void AddProvider(ITypeResolver2 provider)
	{
		// A nested chain's providers are appended one by one rather than the chain itself, so the
		// list stays flat.
		if (provider != null && !(provider is EmptyTypeResolver))
		{
			ProviderChain chain = provider as ProviderChain;
			if (chain != null)
			{
				base.InnerList.AddRange(chain);
				return;
			}
			base.InnerList.Add(provider);
		}
	}
	bool IBlockChecker.IsBlocked(SerializationContext context)
	{
		foreach (ITypeResolver2 other in base.InnerList)
		{
			// Any provider that is not blocked makes the chain unblocked. An empty chain returns
			// true.
			if (!BlockChecks.IsBlocked(other, context))
			{
				return false;
			}
		}
		return true;
	}
	public override string ToString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringTable2.Lookup(-2076716280));
		foreach (ITypeResolver2 value in base.InnerList)
		{
			stringBuilder.Append(value);
			stringBuilder.Append(StringTable2.Lookup(-2076844183));
		}
		if (base.InnerList.Count > 0)
		{
			// Drops the last two characters after the final provider, and only when at least one
			// provider was appended.
			stringBuilder.Length -= 2;
		}
		stringBuilder.Append(']');
		return stringBuilder.ToString();
	}
}
