/// <summary>
/// A LabeledEntry over a source slice and a layout node, whose primary and secondary names come
/// from fixed StringTable entries.
/// </summary>
internal sealed class FormatHandler : LabeledEntry
{
    internal FormatHandler(StringSlice source, LayoutNode2 node, string label)
      : base(source, node, label)
    {
    }

    internal override string GetPrimaryName() => StringTable.Get(678623971);

    internal override string GetSecondaryName() => StringTable.Get(678623998);
}
