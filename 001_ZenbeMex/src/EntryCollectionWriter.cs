/// <summary>
/// Collects tagged sequences keyed by their own index and writes them inside one group opened with
/// the deff0 keyword. They go out in list order, with a bare keyword between neighbours but not
/// after the last. Adding a second item with the same index replaces the first, and the level is
/// only stored and returned.
/// </summary>
internal sealed class EntryCollectionWriter : ElementBase3
{
    public EntryCollectionWriter(ExportContext6 context) : base(context)
    {
    }

    public void AddItem(TaggedSequence item)
    {
        this.items[item.GetIndex()] = item;
    }

    protected override void WriteContent(ElementWriter2 writer)
    {
        writer.StartGroup();
        writer.WriteKeyword("deff0");
        writer.StartBlock();
        for (int i = 0; i < this.items.GetCount(); i++)
        {
            this.items.GetAt(i).Write(writer);
            if (i < this.items.GetCount() - 1)
                writer.WriteKeyword();
        }

        writer.EndBlock();
        writer.EndGroup();
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }

    private int level;
    private readonly IndexedList<TaggedSequence> items = new IndexedList<TaggedSequence>();
}
