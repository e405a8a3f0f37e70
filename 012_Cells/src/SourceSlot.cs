/// <summary>
/// Describes one position in a ContentLocator by a flag and an index, and forwards moves and loads
/// to that locator. Extend asks the locator for another item, and LoadEntry reads the entry at the
/// stored flag and index.
/// </summary>
internal sealed class SourceSlot : ICountedSequence, CurrentItem
{
    internal SourceSlot(bool fromXls, int index, ContentLocator storageSource)
    {
        this.fromXls = fromXls;
        this.index = index;
        this.storageSource = storageSource;
    }

    public bool IsEnabled()
    {
        bool result = this.fromXls;
        return result;
    }

    /// <summary>
    /// Returns the stored index, not a size computed from the locator.
    /// </summary>
    public int GetCount()
    {
        int result = this.index;
        return result;
    }

    public CurrentItem Extend(int offset, bool toLast)
    {
        if (!toLast)
        {
            return this.storageSource.bzvf(this.fromXls, offset);
        }
        // Moving to the last item is allowed only when fromXls is set; otherwise an IOException is
        // thrown.
        if (!this.fromXls)
        {
            throw new System.IO.IOException(StringPool.Lookup(-188222401));
        }
        return this.storageSource.bzvh();
    }

    public Asn1Object LoadEntry()
    {
        Asn1Object result;
        try
        {
            result = this.storageSource.bzvg(this.fromXls, this.index);
        }
        catch (System.IO.IOException ex)
        {
            // Only the message of the IOException is carried into the DataException.
            throw new DataException(ex.Message);
        }
        return result;
    }

    private bool fromXls;

    private int index;

    private ContentLocator storageSource;
}
