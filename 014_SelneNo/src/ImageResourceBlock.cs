/// <summary>
/// Plain holder of an id, a name and an EntryCollection2 of items, read and written through get and
/// set methods. The items collection starts empty rather than null, though SetItems can replace it
/// with any value, null included.
/// </summary>
internal sealed class ImageResourceBlock
{
    private long id;
    private string name;
    private EntryCollection2 items;

    public ImageResourceBlock()
    {
        items = new EntryCollection2();
    }

    public long GetId()
    {
        return id;
    }

    public void SetId(long value)
    {
        id = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public EntryCollection2 GetItems()
    {
        return items;
    }

    public void SetItems(EntryCollection2 value)
    {
        items = value;
    }
}
