/// <summary>
/// Defines an element that is known only by its name. It reports itself as both flow and phrasing
/// content, accepts every child, and ignores any attributes passed to AddChild. Clone copies the
/// name and the context items into a new instance.
/// </summary>
internal sealed class HtmlElementDefinition : ElementNode4
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string name;

    public HtmlElementDefinition(string name) : base()
    {
        this.name = name;
    }

    public override string GetName2() => this.name;

    public override ContentCategories CreateWriter() => ContentCategories.Flow | ContentCategories.Phrasing;

    protected internal override ContentCategories GetContentCategory() => ContentCategories.None;

    public override OperationResult ValidateChild<T>(T child) => OperationResult.Success;

    protected internal override void AddChild(IStringAttributes attributes)
    {
    }

    public override DocumentNode Clone() {
        HtmlElementDefinition clone = new HtmlElementDefinition(this.name);
        NamedItemCollection2.CopyAll(this.GetContext(), clone.GetContext(), (string[]) null);
        return (DocumentNode) clone;
    }
}
