/// <summary>
/// Models the samp HTML element: CreateWriter returns the Flow and Phrasing categories,
/// GetContentCategory returns Phrasing, AddChild discards every child, and CloneNode creates a new
/// element that carries only the copied attributes.
/// </summary>
internal sealed class SampElement : ElementNode4
{
    public const string TagName = "samp";

    public override string GetName2()
    {
        return TagName;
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

    public override DocumentNode CloneNode()
    {
        var clone = new SampElement();
        NamedItemCollection2.CopyAttributes(GetContext(), clone.GetContext(), null);
        return clone;
    }
}
