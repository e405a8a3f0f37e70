/// <summary>
/// Holds an integer index and writes it as a record header, then the index formatted as one text
/// line, then a footer, in that order.
/// </summary>
internal sealed class IndexedNode3 : ContextualItem
{
    private int index;

    internal void SetIndex(int a)
    {
        index = a;
    }

    internal int GetIndex()
    {
        return index;
    }

    public override void WriteTo(OffsetTableWriter a)
    {
        a.WriteRecord(this);
        a.WriteLine(TextConversion.FormatInteger(index));
        a.WriteFooter();
    }
}
