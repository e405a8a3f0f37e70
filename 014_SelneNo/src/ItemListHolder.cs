/*
 * Stores one list of Holder<T> items behind public get and set methods, plus a private pair typed
 * as object that forwards to them.
 */
using System.Collections.Generic;

internal sealed class ItemListHolder<T> : ElementContainer
{
    #region Fields

    private System.Collections.Generic.List<Holder<T>> items;
    #endregion

    #region Methods

    public System.Collections.Generic.List<Holder<T>> GetItems()
    {
        return this.items;
    }

    public void SetItems(System.Collections.Generic.List<Holder<T>> value)
    {
        this.items = value;
    }

    private object GetItemsObject()
    {
        return this.GetItems();
    }

    /// <summary>
    /// The cast throws InvalidCastException for any other type, while null passes through and
    /// clears the list.
    /// </summary>
    private void SetItemsObject(object value)
    {
        this.SetItems((System.Collections.Generic.List<Holder<T>>)value);
    }
    #endregion
}
