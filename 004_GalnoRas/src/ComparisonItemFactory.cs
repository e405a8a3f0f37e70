/// <summary>
/// Overrides two creation hooks, wrapping the content's uzi result in a LazyItemList or a
/// LazyDataList respectively.
/// </summary>
internal sealed class ComparisonItemFactory : Asn1InputStream
{
    internal override DerSequence CreateFxf(BinaryContent content)
    {
        return new LazyItemList(content.uzi());
    }

    internal override ElementList CreateIkf(BinaryContent content)
    {
        return new LazyDataList(content.uzi());
    }
}
