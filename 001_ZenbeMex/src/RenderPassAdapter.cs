/// <summary>
/// Signer variant whose segments wrap a KeyDerivationGenerator over the digest created for the
/// requested kind. It reports segment kind 2.
/// </summary>
internal sealed class RenderPassAdapter : SignerBase
{
    public RenderPassAdapter(SignerParameters parameters, DsaPrivateKeyInfo keyInfo) : base(parameters, keyInfo)
    {
    }

    protected override IMetaStore CreateSegment(int kind)
    {
        return new GeneratorStore(new KeyDerivationGenerator(DigestFactory.Create(kind)));
    }

    protected override short GetSegmentKind()
    {
        return 2;
    }
}
