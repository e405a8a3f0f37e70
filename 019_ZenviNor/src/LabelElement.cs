/// <summary>
/// Holds a text value tied to a conversion context and writes itself as a record, then that raw
/// text, then a footer.
/// </summary>
sealed class LabelElement : ContextualItem
{
    private string text;

    internal LabelElement(ConversionContext _baseIfcElement, string value) : base(_baseIfcElement)
    {
        this.text = value;
    }

    public override void __n7fe0e7567112dcee212e8ace(OffsetTableWriter _writer)
    {
        _writer.WriteRecord(this);
        _writer.WriteRaw(text);
        _writer.WriteFooter();
    }
}
