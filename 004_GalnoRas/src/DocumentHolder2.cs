/// <summary>
/// Options that hold a heading level
/// </summary>
internal sealed class DocumentHolder2 : OptionsBase
{
    private HeadingLevel _document;

    /// <summary>
    /// Passes ElementKind2.Heading to the base, so every instance counts as heading options; the
    /// level is set only here.
    /// </summary>
    public DocumentHolder2(HeadingLevel document) : base(ElementKind2.Heading)
    {
        SetDocument(document);
    }

    public HeadingLevel GetDocument()
    {
        return this._document;
    }

    private void SetDocument(HeadingLevel document)
    {
        _document = document;
    }
}
