/// <summary>
/// Abstract layout node that keeps a label beside its slice and parent; ToString formats the
/// subclass's primary name, the label and its secondary name through a string-table format.
/// </summary>
internal abstract class LabeledEntry : LayoutNode2
{
    readonly string label;

    internal abstract string GetPrimaryName();

    internal abstract string GetSecondaryName();

    protected LabeledEntry(StringSlice slice, LayoutNode2 parent, string label) : base(slice, parent)
    {
        this.label = label;
    }

    internal string GetLabel() => label;

    public override string ToString() => string.Format(StringTable.Lookup(678621904), GetPrimaryName(), GetLabel(), GetSecondaryName());
}
