/// <summary>
/// Entry that reports (IndexValue)11 through IIndexedEntry.Value and keeps one integer, starting at
/// 0, which Value(int) sets and Index() reads.
/// </summary>
internal sealed class ParagraphFormatter2 : IIndexedEntry
{
    private int index;

    internal ParagraphFormatter2()
    {
    }

    IndexValue IIndexedEntry.Value()
    {
        return (IndexValue)11;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int Index()
    {
        return index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Value(int value)
    {
        index = value;
    }
}
