/// <summary>
/// Represents the title element as defined on http://www.w3.org/TR/html-markup/title.html.
/// </summary>
internal sealed class TitleElement2 : TextAccumulator
{
    public const string TagName = "title";

    /// <summary>
    /// Gets the tag name of the element.
    /// </summary>
    public override string GetName2()
    {
        return TitleElement2.TagName;
    }

    /// <summary>
    /// Gets the content category of the element.
    /// </summary>
    public override ContentCategories CreateWriter()
    {
        // The title is reported as metadata content.
        return ContentCategories.Metadata;
    }

    /// <summary>
    /// Child elements are ignored.
    /// </summary>
    protected internal override void AddChild(IStringAttributes layout)
    {
    }

    /// <summary>
    /// Creates a copy of the element.
    /// </summary>
    public override DocumentNode Clone()
    {
        // The copy takes the text and the context items; there are no children to copy, because
        // AddChild discards them.
        var node = new TitleElement2();
        node.Text = this.Text;
        NamedItemCollection2.CopyItems(this.GetContext(), node.GetContext(), null);
        return node;
    }
}
