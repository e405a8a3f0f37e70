/// <summary>
/// Keeps a source document alongside a read-only flag that is computed once from a property bag:
/// the flag is false only when the looked-up property is present and its value equals one specific
/// symbol; otherwise it is true.
/// </summary>
internal sealed class SourceDocumentState
{
    private readonly SourceDocument document;
    private readonly bool isReadOnly;

    internal SourceDocumentState(SourceDocument document, PropertyBag2 properties)
    {
        this.document = document;
        PropertyValue value = properties[StringTable.Get(1247615809)];
        isReadOnly = value == null || !value.GetValue().IsEqualTo(Value2.TextSymbol028);
    }

    internal SourceDocument GetEdits()
    {
        return document;
    }

    internal bool IsReadOnly()
    {
        return isReadOnly;
    }
}
