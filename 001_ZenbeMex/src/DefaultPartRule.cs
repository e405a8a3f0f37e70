/// <summary>
/// Apply puts a ClassAttribute set to ColorKind2.Auto into the fields, without reading the context.
/// </summary>
internal sealed class DefaultPartRule : AttributeWriter
{
    public DefaultPartRule()
    {
    }

    protected override void Apply(DocumentContext5 context, FieldCollection fields)
    {
        fields.Set((PropertyEntry)new ClassAttribute(StringTable.GetString(1247207573), ColorKind2.Auto));
    }
}
