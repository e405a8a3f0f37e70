/// <summary>
/// Resolves a CertificateChain from another chain, a resource key or a name.
/// </summary>
internal interface IPathResolver
{
    CertificateChain Resolve(CertificateChain chain);

    CertificateChain ResolveByKey(ResourceKey2 key);

    CertificateChain ResolveByName(string name);
}
