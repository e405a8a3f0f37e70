/// <summary>
/// Represents the HTML sup element. It is classed as flow and phrasing content and accepts only
/// phrasing content.
/// </summary>
internal sealed class SupElement : ParentElement {
    public const string TagName = "sup";
    public override string GetTagName() {
        return TagName;
    }
    public override ElementCategory GetNodeType() {
        return ElementCategory.Flow | ElementCategory.Phrasing;
    }
    protected internal override ElementCategory ContentCategory() {
        return ElementCategory.Phrasing;
    }
    /// <summary>
    /// The clone is a new empty element that receives only this element's attributes.
    /// </summary>
    protected internal override CssNodeBase CloneNode() {
        SupElement clone = new SupElement();
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
