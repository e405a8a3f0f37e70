/// <summary>
/// Sets a single class attribute, made from a string-table name and the default color kind, into
/// the fields it is given.
/// </summary>
internal sealed class FallbackRenderer : AttributeWriter
{
    public FallbackRenderer()
    {
    }

    protected override void WriteAttributes(DocumentContext5 context, FieldCollection fields)
    {
        fields.Set(new ClassAttribute(StringTable.GetString(1247615198), ColorKind2.Default));
    }
}
