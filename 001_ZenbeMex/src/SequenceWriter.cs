using System.Linq;

/// <summary>
/// Writes its items as one array inside a dictionary.
/// </summary>
internal sealed class SequenceWriter : BlockWriter
{
    private int level;

    private readonly IndexedList2<TaggedValueBase> items = new IndexedList2<TaggedValueBase>();

    public SequenceWriter(ElementContext context) : base(context)
    {
    }

    /// <summary>
    /// Items are indexed by their own key, so adding another item with the same key replaces the
    /// earlier one.
    /// </summary>
    public void Add(TaggedValueBase item)
    {
        this.items[item.cdfp()] = item;
    }

    protected override void EmitContent(IBinaryWriter writer)
    {
        writer.BeginDictionary();
        writer.cnqf(StringTable2.Lookup(-2076951031));
        writer.BeginArray();
        for (int i = 0; i < this.items.afoc(); i++)
        {
            this.items.afnu(i).bhmm(writer);
            // A separator goes only between items, never after the last one.
            if (i < this.items.afoc() - 1)
            {
                writer.WriteSpace();
            }
        }
        writer.EndArray();
        writer.EndDictionary();
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }
}
