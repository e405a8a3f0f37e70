/// <summary> <p>HTML font tag class.</p>
/// <hr />   </summary>
internal sealed class FontElement : ElementNode4
{
    public const string TagName = "font";

    public override string GetName2() {
      return TagName;
    }

    
    /// <summary>
    /// Returns flow and phrasing together, while GetContentCategory below reports phrasing alone.
    /// </summary>
    public override ContentCategories CreateWriter() {
      return ContentCategories.Flow | ContentCategories.Phrasing;
    }

    protected internal override ContentCategories GetContentCategory() {
      return ContentCategories.Phrasing;
    }

    protected internal override void AddChild(IStringAttributes config) {
      return;
    }

    /// <summary>
    /// The clone starts as a new element and gets this element's attributes copied onto its
    /// context; the shown code copies nothing else.
    /// </summary>
    public override DocumentNode Clone() {
      FontElement copy = new FontElement();
      NamedItemCollection2.CopyAttributes(this.GetContext(), copy.GetContext(), (string[]) null);
      return copy;
    }
}
