/// <summary>
/// Attribute writer whose only default step sets one ClassAttribute, keyed by a StringTable entry
/// and wrapping ColorKind2.ezsa.
/// </summary>
internal sealed class DefaultResponseHandler : AttributeWriter
{
    public DefaultResponseHandler()
    {
    }

    protected override void ApplyDefaults(DocumentContext5 context, FieldCollection fields)
    {
        fields.Set(new ClassAttribute(StringTable.cgza(1247103138), new OptionValueWrapper(ColorKind2.ezsa)));
    }
}
