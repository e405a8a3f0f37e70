internal sealed class IndexedEntry : ElementHolder2
{
    internal int index;

    public IndexedEntry(ConvertContext context, PrintCommand command, int linkIndex)
        : base(context)
    {
        ceoo = command;
        index = linkIndex;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }
}
