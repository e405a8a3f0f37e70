/// <summary>
/// Holds a label, several item lists and a root node.
/// </summary>
internal sealed class BindingSlots : ComponentBase2
{
    #region Fields

    /// <summary>
    /// Label text.
    /// </summary>
    private string label;

    /// <summary>
    /// Primary item list.
    /// </summary>
    private ItemListContainer<StateHolder3> primaryList;

    /// <summary>
    /// Secondary item list.
    /// </summary>
    private ItemListContainer<OwnerHolder4> secondaryList;

    /// <summary>
    /// Tertiary item list.
    /// </summary>
    private ItemListContainer<object> tertiaryList;

    /// <summary>
    /// Quaternary item list.
    /// </summary>
    private ItemListContainer<object> quaternaryList;

    /// <summary>
    /// Root node.
    /// </summary>
    private ValueSlot rootNode;

    #endregion

    #region Methods

    /// <summary>
    /// Gets the label, making sure it carries a byte order mark prefix.
    /// </summary>
    /// <returns>The label.</returns>
    public string GetLabel()
    {
        // Reading the label also stores the prefixed value back, so a label set directly in the
        // field gains the prefix on its first read.
        label = ByteOrderMarks.EnsureBomPrefix(label);
        return label;
    }

    /// <summary>
    /// Sets the label, adding a byte order mark prefix if needed.
    /// </summary>
    /// <param name="value">The label.</param>
    public void SetLabel(string value)
    {
        // The prefix is added on every write, so GetLabel always returns a prefixed label
        // whichever path stored it.
        label = ByteOrderMarks.EnsureBomPrefix(value);
    }

    public ItemListContainer<StateHolder3> GetPrimaryList()
    {
        return primaryList;
    }

    public void SetPrimaryList(ItemListContainer<StateHolder3> value)
    {
        primaryList = value;
    }

    public ItemListContainer<OwnerHolder4> GetSecondaryList()
    {
        return secondaryList;
    }

    public void SetSecondaryList(ItemListContainer<OwnerHolder4> value)
    {
        secondaryList = value;
    }

    public ItemListContainer<object> GetTertiaryList()
    {
        return tertiaryList;
    }

    public void SetTertiaryList(ItemListContainer<object> value)
    {
        tertiaryList = value;
    }

    public ItemListContainer<object> GetQuaternaryList()
    {
        return quaternaryList;
    }

    public void SetQuaternaryList(ItemListContainer<object> value)
    {
        quaternaryList = value;
    }

    public ValueSlot GetRootNode()
    {
        return rootNode;
    }

    public void SetRootNode(ValueSlot value)
    {
        rootNode = value;
    }

    /// <summary>
    /// The object-typed accessors below wrap the typed ones so the fields can be read and written
    /// without knowing their types.
    /// </summary>
    private object GetLabelObject()
    {
        return GetLabel();
    }

    private void SetLabelObject(object value)
    {
        // The cast throws when the value is not a string; a null value passes through to SetLabel.
        SetLabel((string)value);
    }

    private object GetPrimaryListObject()
    {
        return GetPrimaryList();
    }

    private void SetPrimaryListObject(object value)
    {
        // A value of any other list type throws an invalid cast exception instead of being stored.
        SetPrimaryList((ItemListContainer<StateHolder3>)value);
    }

    private object GetSecondaryListObject()
    {
        return GetSecondaryList();
    }

    private void SetSecondaryListObject(object value)
    {
        SetSecondaryList((ItemListContainer<OwnerHolder4>)value);
    }

    private object GetTertiaryListObject()
    {
        return GetTertiaryList();
    }

    private void SetTertiaryListObject(object value)
    {
        SetTertiaryList((ItemListContainer<object>)value);
    }

    private object GetQuaternaryListObject()
    {
        return GetQuaternaryList();
    }

    private void SetQuaternaryListObject(object value)
    {
        SetQuaternaryList((ItemListContainer<object>)value);
    }

    private object GetRootNodeObject()
    {
        return GetRootNode();
    }

    private void SetRootNodeObject(object value)
    {
        SetRootNode((ValueSlot)value);
    }

    #endregion
}
