internal sealed class SlotAssigner : IAccessController
{
    private readonly int slot;

    internal SlotAssigner(int slot)
    {
        this.slot = slot;
    }

    /// <summary>
    /// Items where cfim() is false are open to any slot. The others are open only to the slot
    /// stored in them.
    /// </summary>
    bool IAccessController.CanAccess(FilterItem2 item)
    {
        return !item.cfim() || this.slot == item.cfil();
    }

    void IAccessController.Grant(FilterItem2 item)
    {
        // Only items not yet marked receive this slot, so the first grant wins and later grants
        // leave the item unchanged.
        if (!item.cfim())
        {
            item.cfia(this.slot);
        }
    }
}
