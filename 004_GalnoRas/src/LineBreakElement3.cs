// Represents the br element.
internal sealed class LineBreakElement3 : HtmlElementBase
{
    public const string TagName = "br";

    public override string LocalName()
    {
        return TagName;
    }

    public override ContentCategories ContentCategories()
    {
        // A br counts as both flow and phrasing content.
        return global::ContentCategories.Flow | global::ContentCategories.Phrasing;
    }

    /// <summary>
    /// Nothing is checked here, so any attributes are accepted.
    /// </summary>
    protected internal override void ValidateContent(IStringAttributes attributes)
    {
    }

    public override DocumentNode CloneNode()
    {
        var clone = new LineBreakElement3();
        // The clone receives this element's attributes and nothing else.
        NamedItemCollection2.CopyAttributes(GetContext(), clone.GetContext(), null);
        return clone;
    }
}
