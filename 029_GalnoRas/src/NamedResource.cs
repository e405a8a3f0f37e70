/// <summary>
/// Labeled entry with fixed primary and secondary names.
/// </summary>
internal sealed class NamedResource : LabeledEntry
{
    internal NamedResource(StringSlice text, LayoutNode2 node, string name)
        : base(text, node, name)
    {
    }

    /// <summary>
    /// Both names come from fixed table entries, whatever the constructor received.
    /// </summary>
    internal override string GetPrimaryName()
    {
        return StringTable.Lookup(678562106);
    }

    internal override string GetSecondaryName()
    {
        return StringTable.Lookup(678562103);
    }
}
