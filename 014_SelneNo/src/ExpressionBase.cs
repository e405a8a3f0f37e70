/// <summary>
/// A glyph-run entry that holds a list of items. Processing passes the items to the owning loader
/// between two fixed marker strings sent through dccw.
/// </summary>
internal abstract class ExpressionBase : GlyphRunBounds
{
    private readonly ObjectArrayList items;

    protected ExpressionBase(ObjectArrayList items, string text, char delimiter = '\0')
        : base(text, delimiter)
    {
        if (items == null)
        {
            // A null list is rejected with ArgumentException, not ArgumentNullException.
            throw new System.ArgumentException(StringTable.GetString(1522693079));
        }
        this.items = items;
    }

    public ObjectArrayList GetItems()
    {
        return items;
    }

    public override void Process(LoadContext2 context)
    {
        ImageDataLoader loader = context.GetOwner();
        loader.dccw(StringTable.GetString(1522695720));
        loader.ProcessItems(GetItems(), false);
        loader.dccw(StringTable.GetString(1522695708));
    }
}
