using System.Collections.Generic;

/// <summary>
/// Base entity holding a list of value descriptors
/// </summary>
[Tag]
internal abstract class ItemCollectionBase : EntityWithChildren
{
    private List<ValueDescriptorBase> items;

    public ItemCollectionBase()
    {
        // Starts empty, so GetItems is non-null until SetItems is given null.
        this.items = new List<ValueDescriptorBase>();
    }

    public List<ValueDescriptorBase> GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// Replaces the list reference without copying it.
    /// </summary>
    public void SetItems(List<ValueDescriptorBase> value)
    {
        this.items = value;
    }
}
