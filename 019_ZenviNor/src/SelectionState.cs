using System.Collections.Generic;

/// <summary>
/// Holds selection data: the selected item, the candidate items, their indices and a depth, each
/// with plain get and set accessors.
/// </summary>
internal sealed class SelectionState : ComponentBase2
{
    private OwnerHolder3 selectedItem;
    private List<OwnerHolder3> items;
    private List<int> indices;
    private int depth;

    /// <summary>
    /// Gets the selected item.
    /// </summary>
    public OwnerHolder3 GetSelectedItem() => this.selectedItem;

    /// <summary>
    /// Sets the selected item.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSelectedItem(OwnerHolder3 value) => this.selectedItem = value;

    /// <summary>
    /// Gets the items.
    /// </summary>
    public List<OwnerHolder3> GetItems() => this.items;

    /// <summary>
    /// Sets the items.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetItems(List<OwnerHolder3> value) => this.items = value;

    /// <summary>
    /// Gets the indices.
    /// </summary>
    public List<int> GetIndices() => this.indices;

    /// <summary>
    /// Sets the indices.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetIndices(List<int> value) => this.indices = value;

    /// <summary>
    /// Gets the depth.
    /// </summary>
    public int GetDepth() => this.depth;

    /// <summary>
    /// Sets the depth.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetDepth(int value) => this.depth = value;

    /// <summary>
    /// The object-typed accessors below wrap the typed ones, and each setter casts its argument.
    /// </summary>
    private object GetSelectedItemValue() => this.GetSelectedItem();

    /// <summary>
    /// Throws InvalidCastException if the value is not an OwnerHolder3; null passes through.
    /// </summary>
    private void SetSelectedItemValue(object value) => this.SetSelectedItem((OwnerHolder3)value);

    private object GetItemsValue() => this.GetItems();

    private void SetItemsValue(object value) => this.SetItems((List<OwnerHolder3>)value);

    private object GetIndicesValue() => this.GetIndices();

    private void SetIndicesValue(object value) => this.SetIndices((List<int>)value);

    private object GetDepthValue() => this.GetDepth();

    /// <summary>
    /// Unboxing throws NullReferenceException on null and InvalidCastException on any boxed type
    /// other than int.
    /// </summary>
    private void SetDepthValue(object value) => this.SetDepth((int)value);
}
