/// <summary>
/// Reads items from an ItemSource2 one at a time, on demand; the constructor reads the first item
/// at once as the Header. The field current holds at most one fetched but unconsumed item. Each
/// getter fetches with adhg() when nothing is pending and clears current when it consumes the item,
/// so no item is returned twice. GetPackage consumes the pending item only when it is an
/// ICountedSequence with a count of zero; otherwise it returns null and leaves the item pending.
/// TakeCache runs GetPackage first if it has not yet run, so that optional item is skipped before
/// the next one is cast to TargetItem.
/// </summary>
internal sealed class LazyHolder
{
    private ItemSource2 source;

    private Header header;

    private CurrentItem current;

    private bool packageRead;

    public LazyHolder(ItemSource2 A_0)
    {
        this.source = A_0;
        this.header = (Header)A_0.adhg();
    }

    public Header GetHandle()
    {
        return this.header;
    }

    public ContainerKey GetPackage()
    {
        this.packageRead = true;
        if (this.current == null)
        {
            this.current = this.source.adhg();
        }
        if (this.current is ICountedSequence && ((ICountedSequence)this.current).GetCount() == 0)
        {
            ItemSource2 item = (ItemSource2)((ICountedSequence)this.current).Extend(16, false);
            this.current = null;
            return ContainerKey.apyk((object)item.ktd());
        }
        else
        {
            return null;
        }
    }

    public TargetItem TakeCache()
    {
        if (!this.packageRead)
        {
            this.GetPackage();
        }
        if (this.current == null)
        {
            this.current = this.source.adhg();
        }
        TargetItem result = (TargetItem)this.current;
        this.current = null;
        return result;
    }

    public BindingItem GetBlock()
    {
        if (this.current == null)
        {
            this.current = this.source.adhg();
        }
        if (this.current != null)
        {
            ItemSource2 item = (ItemSource2)this.current;
            this.current = null;
            return new BindingItem(item);
        }
        else
        {
            return null;
        }
    }

    public TargetItem GetSection()
    {
        if (this.current == null)
        {
            this.current = this.source.adhg();
        }
        if (this.current != null)
        {
            CurrentItem item = this.current;
            this.current = null;
            return (TargetItem)((ICountedSequence)item).Extend(17, false);
        }
        else
        {
            return null;
        }
    }
}
