/*
 * Represents the element tagged "main" as flow content; CreateCopy builds a fresh instance and
 * copies only this element's attributes into it.
 */
#nullable disable
internal sealed class MainElement : ElementBase6
{
  public const string TagName = "main";

  public override string NodeName() => TagName;

  public override ContentCategories NodeType() => ContentCategories.Flow;

  public override DocumentNode CreateCopy()
  {
    MainElement element = new MainElement();
    NamedItemCollection2.CopyAttributes(this.GetContext(), element.GetContext(), (string[]) null);
    return (DocumentNode) element;
  }
}
