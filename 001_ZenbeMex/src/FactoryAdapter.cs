/// <summary>
/// Wraps a RawSource: GetFactory returns the source's holder, and ToPackage uses WrapFactory to put
/// the source's content in a RawTaggedStructure.
/// </summary>
internal sealed class FactoryAdapter : NodeBase2
{
    private readonly RawSource rawSource;
    internal FactoryAdapter(RawSource source)
    {
        rawSource = source;
    }
    public IArchiveHolder GetFactory()
    {
        return rawSource.GetHolder();
    }
    public override AsnObject ToPackage()
    {
        return WrapFactory(rawSource);
    }
    internal static TaggedStructure WrapFactory(RawSource source)
    {
        return new RawTaggedStructure(source.GetContent());
    }
}
