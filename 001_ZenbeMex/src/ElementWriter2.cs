/// <summary>
/// Writes a custom element as a single class attribute.
/// </summary>
internal sealed class ElementWriter2 : AttributeWriter
{
    public ElementWriter2()
        : base()
    {
    }

    protected override void WriteCustomElement(DocumentContext5 context, FieldCollection fields)
    {
        fields.Set(new ClassAttribute(StringTable.GetString(1247615198), ColorKind2.Default));
    }
}
