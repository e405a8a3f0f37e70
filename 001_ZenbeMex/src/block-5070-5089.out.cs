internal sealed partial class EntryWrapper : EntryBase
{
    internal EntryWrapper(CacheItem e)
    {
        this.cgdz = e;
        // The key is taken from the item once, here, so Key returns this stored value rather than
        // calling alok again.
        this.cgea = e.alok();
    }

    internal CacheItem GetItem()
    {
        return this.cgdz;
    }

    internal override int Priority
    {
        get
        {
            // Priority and IsActive read the wrapped item on each access, unlike Key.
            return this.GetItem().dplv;
        }
    }

    internal override int Key
    {
        get
        {
            return this.cgea;
        }
    }

    internal override bool IsActive
    {
        get
        {
            return this.GetItem().dpma;
        }
    }
}
