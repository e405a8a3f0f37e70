/// <summary>
/// Implements IPathResolver by forwarding each lookup to the shared PropertyRegistry.Instance,
/// holding no state of its own.
/// </summary>
internal sealed class ResolverAdapter : IPathResolver
{
	public ResolverAdapter()
	{ }

	public CertificateChain Resolve(CertificateChain chain)
	{ return PropertyRegistry.Instance.alrd(chain); }

	public CertificateChain ResolveByKey(ResourceKey2 key)
	{ return PropertyRegistry.Instance.ResolveByKey(key); }

	public CertificateChain ResolveByName(string name)
	{ return PropertyRegistry.Instance.ResolveByName(name); }
}
