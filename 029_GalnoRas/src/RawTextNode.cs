internal sealed partial class RawTextNode : ElementNode2
{
    // Constructor for parser.
    public RawTextNode(string name)
    {
        // The tag name is stored exactly as given, with no case change or validation.
        this.name = name;
    }

    public override string TagName()
    {
        return name;
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.Flow | ContentCategory.Phrasing;
    }

    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.None;
    }

    public override OptionalText2 ValidateChild<T>(T a)
    {
        // Every child is accepted here. No check against the None ChildCount value is made.
        return OptionalText2.Null;
    }

    protected internal override Node2 Clone()
    {
        // The clone keeps the same tag name, then receives the attributes.
        RawTextNode v = new RawTextNode(name);
        DeclarationList.CopyExcept(Attributes(), v.Attributes(), null);
        return v;
    }
}
