/// <summary>
/// Wraps the 'figcaption' element.
/// </summary>
internal sealed class FigCaptionElement : ParentElement
{
    /// <summary>
    /// Tag name that GetTagName reports for this element.
    /// </summary>
    public const string TagName = "figcaption";

    #region HtmlElement implementation

    public override string GetTagName()
    {
        return TagName;
    }

    public override ElementCategory GetNodeType()
    {
        return ElementCategory.None;
    }

    /// <summary>
    /// The node type is None, but the element reports Flow as its content category.
    /// </summary>
    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.Flow;
    }

    /// <summary>
    /// Builds a fresh figcaption and copies this element's attributes onto it through CopyExcept.
    /// </summary>
    protected internal override CssNodeBase CloneNode()
    {
        var that = new FigCaptionElement();
        AttributeCollection2.CopyExcept(GetAttributes(), that.GetAttributes(), null);
        return that;
    }
    #endregion
}
