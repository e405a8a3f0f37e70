/// <summary>Reports an item count from a source, or a stored index when there is none.</summary>
internal sealed class ItemCountProxy : Element5
{
    private readonly CountSource source;
    private int index;

    public ItemCountProxy(CountSource source)
    {
        this.source = source;
    }

    public int GetItemCount()
    {
        if (this.source != null)
        {
            return this.source.GetCount();
        }

        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }
}
