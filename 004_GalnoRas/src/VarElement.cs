/// <summary>
/// Represents the var element. CreateWriter reports it as both flow and phrasing, and its content
/// category is phrasing. AddChild ignores every child. CreateClone copies the context entries into
/// a new element, passing no exclusion list.
/// </summary>
internal sealed class VarElement : ElementNode4
{
    public const string TagName = "var";

    public override string GetName2()
    {
      return "var";
    }

    public override ContentCategories CreateWriter()
    {
      return ContentCategories.Flow | ContentCategories.Phrasing;
    }

    protected internal override ContentCategories GetContentCategory()
    {
      return ContentCategories.Phrasing;
    }

    protected internal override void AddChild(IStringAttributes child)
    {
    }

    public override DocumentNode CreateClone()
    {
      VarElement clone = new VarElement();
      NamedItemCollection2.CopyExcept(this.GetContext(), clone.GetContext(), (string[])null);
      return clone;
    }
}
