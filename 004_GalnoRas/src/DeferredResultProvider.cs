/// <summary>
/// Reads the items after source one at a time through Sibling(). The pending field holds an item
/// that has been read but not consumed, so a Take call that rejects it leaves it for the next call.
/// </summary>
internal sealed class DeferredResultProvider
{
    public DeferredResultProvider(IRowNode source)
    {
        this.source = source;
        // The first sibling is read eagerly. The cast throws if it is of another type.
        this.cached = (OctetStringWrapper)source.Sibling();
    }

    public OctetStringWrapper GetCached()
    {
        return this.cached;
    }

    public OriginatorInfo TakeResult()
    {
        // Set even when null is returned, so TakeBinary does not call this again.
        this.resultTaken = true;
        bool flag = this.pending == null;
        if (flag)
        {
            this.pending = this.source.Sibling();
        }
        // Only a sized item of size 0 is consumed. Any other item stays pending and the result is
        // null.
        bool flag2 = this.pending is ISizedNode && ((ISizedNode)this.pending).Size() == 0;
        OriginatorInfo result;
        if (flag2)
        {
            IRowNode row = (IRowNode)((ISizedNode)this.pending).Resize(16, false);
            this.pending = null;
            result = OriginatorInfo.GetInstance(row.GetContent());
        }
        else
        {
            result = null;
        }
        return result;
    }

    public IGroupNode TakeBinary()
    {
        // Gives TakeResult the first chance to consume the next item.
        bool flag = !this.resultTaken;
        if (flag)
        {
            this.TakeResult();
        }
        bool flag2 = this.pending == null;
        if (flag2)
        {
            this.pending = this.source.Sibling();
        }
        // Returns null when no further sibling exists. Any other non-group item throws on the
        // cast.
        IGroupNode result = (IGroupNode)this.pending;
        this.pending = null;
        return result;
    }

    public ContentData TakeWrapped()
    {
        bool flag = this.pending == null;
        if (flag)
        {
            this.pending = this.source.Sibling();
        }
        bool flag2 = this.pending != null;
        ContentData result;
        if (flag2)
        {
            IRowNode row = (IRowNode)this.pending;
            this.pending = null;
            result = new ContentData(row);
        }
        else
        {
            result = null;
        }
        return result;
    }

    public IGroupNode TakeAlternate()
    {
        bool flag = this.pending == null;
        if (flag)
        {
            this.pending = this.source.Sibling();
        }
        // A non-sized item is left pending for a later call.
        bool flag2 = this.pending is ISizedNode;
        IGroupNode result;
        if (flag2)
        {
            IContentProvider content = this.pending;
            this.pending = null;
            result = (IGroupNode)((ISizedNode)content).Resize(17, false);
        }
        else
        {
            result = null;
        }
        return result;
    }

    public DerOctets2 TakeValue()
    {
        bool flag = this.pending == null;
        if (flag)
        {
            this.pending = this.source.Sibling();
        }
        IContentProvider content = this.pending;
        this.pending = null;
        // Always consumes the item. With no further sibling, content is null and this throws.
        return DerOctets2.GetInstance(content.GetContent());
    }

    public IGroupNode TakeFallback()
    {
        bool flag = this.pending == null;
        if (flag)
        {
            this.pending = this.source.Sibling();
        }
        bool flag2 = this.pending != null;
        IGroupNode result;
        if (flag2)
        {
            IContentProvider content = this.pending;
            this.pending = null;
            // Unlike TakeAlternate, any non-null item is cast, so a non-sized item throws instead
            // of staying pending.
            result = (IGroupNode)((ISizedNode)content).Resize(17, false);
        }
        else
        {
            result = null;
        }
        return result;
    }

    private IRowNode source;

    private OctetStringWrapper cached;

    private IContentProvider pending;

    private bool resultTaken;
}
