/// <summary>
/// Wraps an optional Source as a DocumentHandleBase. Wrap throws on a null handle and returns an
/// existing wrapper unchanged. Otherwise it wraps the Source that Source.atyn finds, gives an empty
/// wrapper when DataValue.FromSource finds a value, and returns null in every other case.
/// </summary>
internal sealed class SourceWrapper3 : DocumentHandleBase, IEncodableValue
{
    private readonly Source source;

    public SourceWrapper3() => source = null;

    public SourceWrapper3(Source source) => this.source = source ?? throw new System.ArgumentNullException(StringTable.cgza(1245988390));

    public static SourceWrapper3 Wrap(DocumentHandleBase handle)
    {
        if (handle == null)
        {
            throw new System.ArgumentNullException(StringTable.cgza(1245988371));
        }

        if (handle is SourceWrapper3 wrapper)
        {
            return wrapper;
        }

        Source found = Source.atyn(handle);
        if (found != null)
        {
            return new SourceWrapper3(found);
        }

        if (DataValue.FromSource(handle) != null)
        {
            return new SourceWrapper3();
        }

        return null;
    }

    public Source GetSource() => source;
    /// <summary>
    /// An empty wrapper reports DefaultOptions2.euhi as its data handle, as does one whose
    /// source.yvv() returns null.
    /// </summary>
    public override Asn1Object GetDataHandle() => source?.yvv() ?? DefaultOptions2.euhi;
}
