/// <summary>
/// Record processor whose ClearValue sets the charset to Unicode and returns itself, and which
/// builds a RecordImpl from the metadata's document and context.
/// </summary>
internal sealed class RecordBuilder2 : RecordProcessorBase
{
    public RecordBuilder2(MetadataEntry d, IDocumentOptions e, IOptionStore x, IFontFactory3 y, IFontCatalog @as)
        : base(d, e, x, y, @as)
    {
    }
    public override IFluentNode ClearValue()
    {
        GetSettings().SetCharset(CharsetKind.Unicode);
        return this;
    }
    protected override Record CreateBuilder(LayoutState2 d, IFontDescriptor e)
    {
        return new RecordImpl(GetMetadata().GetDocument(), GetMetadata().GetContext(), d, e);
    }
}
