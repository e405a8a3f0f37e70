/// <summary>
/// A LabeledEntry whose primary and secondary names are fixed string-table lookups; everything else
/// comes from the base class.
/// </summary>
internal sealed class NamedResource2 : LabeledEntry
{
    public NamedResource2(StringSlice source, LayoutNode2 node, string value)
        : base(source, node, value)
    {
    }

    internal override string GetPrimaryName()
    {
        return StringTable.Lookup(678608506);
    }

    internal override string GetSecondaryName()
    {
        return StringTable.Lookup(678447668);
    }
}
