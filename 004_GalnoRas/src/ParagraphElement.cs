/// <summary>
/// Represents the p element as flow content whose own children are phrasing content. CloneNode
/// builds a new element and copies attributes into it through CopyExcept, passing no exclusion
/// list. It copies no children.
/// </summary>
internal sealed class ParagraphElement : ParentElement
{
    public const string TagName = "p";

    public override string GetTagName()
    {
      return "p";
    }

    public override ElementCategory GetNodeType()
    {
      return ElementCategory.Flow;
    }

    protected internal override ElementCategory ContentCategory()
    {
      return ElementCategory.Phrasing;
    }

    protected internal override CssNodeBase CloneNode()
    {
      ParagraphElement clone = new ParagraphElement();
      AttributeCollection2.CopyExcept(this.GetAttributes(), clone.GetAttributes(), (string[])null);
      return clone;
    }
}
