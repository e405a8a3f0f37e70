/// <summary>
/// An HTML element usually shown after a term with the &lt;dt&gt; element, and often used in lists
/// </summary>
internal sealed class DefinitionDataElement : ParentElement
{
    public const string TagName = "dd";

    #region HtmlTag

    public override string GetTagName()
    {
        return TagName;
    }
    public override ElementCategory GetNodeType()
    {
        return ElementCategory.None;
    }

    /// <summary>
    /// The element reports no category of its own, but its children are treated as flow content.
    /// </summary>
    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.Flow;
    }

    /// <summary>
    /// The clone gets a copy of the attributes only. Child nodes are not copied here.
    /// </summary>
    protected internal override CssNodeBase CloneNode()
    {
        var ddElm = new DefinitionDataElement();
        AttributeCollection2.CopyExcept(GetAttributes(), ddElm.GetAttributes(), null);
        return ddElm;
    }
    #endregion
}
