/// <summary>
/// Wraps a coded value and classifies it once, when constructed. If the handle is the same object
/// as a fixed catalog primitive, it is flagged as default and no length is parsed. Otherwise
/// CssLength.FromAny converts it, and GetResource returns that result.
/// </summary>
internal sealed class DocumentSource : TypedWrapper
{
    // Fields
    private bool isDefault;
    private CssLength resource;
    // Constructors
    private DocumentSource(CodedValue handle) : base(handle)
    {
        if (object.ReferenceEquals(handle, StyleCatalog.Primitives2.fjsu))
        {
            this.isDefault = true;
        }
        else
        {
            this.resource = CssLength.FromAny(handle);
        }
    }

    // Methods
    internal static DocumentSource Create(CodedValue handle)
    {
        CodedValue handle2 = handle;
        return new DocumentSource(handle2);
    }

    public bool IsDefault()
    {
        return this.isDefault;
    }

    public CssLength GetResource()
    {
        return this.resource;
    }
}
