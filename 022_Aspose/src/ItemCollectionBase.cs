/// <summary>
/// Stores one list of property binders and registers a descriptor for it in the inherited items
/// collection, under two names that differ only in case, so the list can be read and written by
/// name.
/// </summary>
internal sealed class ItemCollectionBase<T> : ResourceContainer
{
    private System.Collections.Generic.List<PropertyBinder<T>> itemList;

    public ItemCollectionBase()
    {
        this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.GetItemsValue), new System.Action<object>(this.SetItemsValue), typeof(System.Collections.Generic.List<PropertyBinder<T>>), new[] {"hdrFieldTypes", "HdrFieldTypes"}));
    }

    public System.Collections.Generic.List<PropertyBinder<T>> GetItems()
    {
        return itemList;
    }

    public void SetItems(System.Collections.Generic.List<PropertyBinder<T>> value)
    {
        this.itemList = value;
    }

    private object GetItemsValue()
    {
        return this.GetItems();
    }

    private void SetItemsValue(object value)
    {
        // A non-null value of another type makes this cast throw; null is stored as is.
        this.SetItems((System.Collections.Generic.List<PropertyBinder<T>>)value);
    }
}
