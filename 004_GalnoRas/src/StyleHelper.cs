/// <summary>
/// Wraps an element's attribute collection to read and replace its inline style declarations, and
/// creates and registers an empty style attribute the first time one is needed.
/// </summary>
internal struct StyleHelper
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly NamedItemCollection2 attributes;

    internal StyleHelper(NamedItemCollection2 attributes)
    {
        this.attributes = attributes;
    }

    /// <summary>
    /// Every public member goes through here, so even a read adds a style attribute when none
    /// exists.
    /// </summary>
    private InlineStyle EnsureStyle()
    {
        InlineStyle style = (InlineStyle)this.attributes.GetNamedItem("style");
        if (style != null)
        {
            return style;
        }
        style = new InlineStyle();
        this.attributes.SetNamedItem(style);
        return style;
    }

    public InlineStyle GetStyle()
    {
        return this.EnsureStyle();
    }

    public CssDeclarationBlock GetStyleProperties()
    {
        return this.EnsureStyle().Declarations();
    }

    public void SetStyleProperties(CssDeclarationBlock properties)
    {
        InlineStyle style = this.EnsureStyle();
        // A null block only empties the declarations; otherwise they are cleared first, so no old
        // property remains before the merge.
        if (properties == null)
        {
            style.Declarations().Clear();
            return;
        }
        style.Declarations().Clear();
        style.Declarations().MergeFrom(properties, false);
    }
}
