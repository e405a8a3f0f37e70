using System.Collections.Generic;

/// <summary>
/// Holds the current item, the item list, the index list and a count.
/// </summary>
internal sealed class StateHolder2 : ElementContainer
{
    /// <summary>
    /// The current item.
    /// </summary>
    private ReferenceHolder currentItem;
    /// <summary>
    /// The items.
    /// </summary>
    private System.Collections.Generic.List<ReferenceHolder> items;
    /// <summary>
    /// The indices.
    /// </summary>
    private System.Collections.Generic.List<int> indices;
    /// <summary>
    /// The count.
    /// </summary>
    private int count;

    /// <summary>
    /// Gets the current item.
    /// </summary>
    /// <returns>The current item.</returns>
    public ReferenceHolder GetCurrentItem()
    {
        // Plain holder with no validation; a list is stored and returned by reference, not copied.
        return currentItem; 
    }
	
    /// <summary>
    /// Sets the current item.
    /// </summary>
    /// <param name="value">The current item.</param>
    public void SetCurrentItem(ReferenceHolder value)
    {
        currentItem = value;
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    public System.Collections.Generic.List<ReferenceHolder> GetItems()
    {
        return items; 
    }
	
    /// <summary>
    /// Sets the items.
    /// </summary>
    /// <param name="value">
    /// The items.
    /// </param>
    public void SetItems(System.Collections.Generic.List<ReferenceHolder>? value)
    {
        items = value;
    }

    /// <summary>
    /// Gets the indices.
    /// </summary>
    /// <returns>The indices.</returns>
    public System.Collections.Generic.List<int>? GetIndices()
    {
        return indices;
    }

    /// <summary>
    /// Sets the indices.
    /// </summary>
    /// <param name="value">The indices.</param>
    public void SetIndices(System.Collections.Generic.List<int> value)
    {
        indices = value;
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    public int GetCount()
    {
        return count;
    }

    /// <summary>
    /// Sets the count.
    /// </summary>
    /// <param name="value">The count.</param>
    public void SetCount(int value)
    {
        count = value;
    }

	/// <summary>
	/// Gets the current item as an object.
	/// </summary>
	/// <returns>The current item.</returns>
	private object GetCurrentItemValue()
    {
        // The object-typed accessors below cast directly: a wrong type throws
        // InvalidCastException.
        return GetCurrentItem();
    }

	/// <summary>
	/// Sets the current item from an object.
	/// </summary>
	/// <param name="valueObject">The current item.</param>
	private void SetCurrentItemValue(object valueObject)
    {
        SetCurrentItem((ReferenceHolder) valueObject);
    }

	/// <summary>
	/// Gets the items as an object.
	/// </summary>
	/// <returns>The items.</returns>
	private object GetItemsValue()
    {
        return GetItems();
    }

	/// <summary>
	/// Sets the items from an object.
	/// </summary>
	/// <param name="valueObject">The items.</param>
	private void SetItemsValue(object valueObject)
    {
        SetItems((System.Collections.Generic.List<ReferenceHolder>) valueObject);
    }

	/// <summary>
	/// Gets the indices as an object.
	/// </summary>
	/// <returns>The indices.</returns>
	private object GetIndicesValue()
    {
        return GetIndices();
    }

	/// <summary>
	/// Sets the indices from an object.
	/// </summary>
	/// <param name="valueObject">The indices.</param>
	private void SetIndicesValue(object valueObject)
    {
        SetIndices((System.Collections.Generic.List<int>) valueObject);
    }

	/// <summary>
	/// Gets the count as an object.
	/// </summary>
	/// <returns>The count.</returns>
	private object GetCountValue()
    {
        return GetCount();
    }

	/// <summary>
	/// Sets the count from an object.
	/// </summary>
	/// <param name="valueObject">The count.</param>
	private void SetCountValue(object valueObject)
    {
        // Unboxing a null to int throws NullReferenceException, whereas the list setters accept
        // null.
        SetCount((int) valueObject);
    }
}
