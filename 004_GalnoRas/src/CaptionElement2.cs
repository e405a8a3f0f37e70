/// <summary>
/// Caption element node: it reports the tag name caption, no node category of its own and flow as
/// its content category, and clones into a new instance whose attributes come from CopyExcept.
/// </summary>
internal sealed class CaptionElement2 : ParentElement
{
  public const string TagName = "caption";

  public override string __nf4deaff15f475253b420a0a0()
  {
    return "caption";
  }

  public override ElementCategory GetNodeType()
  {
    return ElementCategory.None;
  }

  protected internal override ElementCategory ContentCategory()
  {
    return ElementCategory.Flow;
  }

  protected internal override CssNodeBase CloneNode()
  {
    CaptionElement2 clone = new CaptionElement2();
    AttributeCollection2.CopyExcept(this.GetAttributes(), clone.GetAttributes(), null);
    return clone;
  }
}
