/// <summary>
/// A layout node that carries a kind value and an integer bit set of flags. SetKind sets bits 1 and
/// 2 before storing the new kind, and HasFlag2 is true when any bit of the given mask is set.
/// CopyFrom takes the flags and kind from a source, which must be a FlaggedElement or the cast
/// throws, and then runs the base copy. Equals requires base equality plus equal flags and kind.
/// </summary>
internal sealed class FlaggedElement : LayoutNode
{
    private ElementKind3 kind;

    private int flags;

    internal FlaggedElement(Workbook workbook, LayoutNode parent, ConfigSource config) : base(workbook, parent, config)
    {
        this.kind = ElementKind3.Default;
    }

    internal bool HasFlag2(int flag)
    {
        return (this.flags & flag) != 0;
    }

    internal void AddFlag2(int flag)
    {
        this.flags |= flag;
    }

    public ElementKind3 GetKind3()
    {
        return this.kind;
    }

    public void SetKind(ElementKind3 value)
    {
        this.AddFlag2(1);
        this.AddFlag2(2);
        this.kind = value;
    }

    internal override void CopyFrom(LayoutNode source, CopyContext context)
    {
        FlaggedElement element = (FlaggedElement)source;
        this.flags = element.flags;
        this.kind = element.kind;
        base.CopyFrom(source, context);
    }

    public override bool Equals(object obj)
    {
        FlaggedElement element = obj as FlaggedElement;
        return element != null && base.Equals(element) && this.flags == element.flags && this.kind == element.kind;
    }
}
