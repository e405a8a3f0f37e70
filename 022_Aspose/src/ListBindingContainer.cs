/// <summary>
/// Exposes three typed lists through the inherited Bindings table. For each list, the constructor
/// registers an object-typed getter and setter, the list's type and one decoded name. The setters
/// for the second and third lists share the SetPrimaryItems name, and overload resolution on the
/// argument's list type stores each value in its own field.
/// </summary>
internal sealed class ListBindingContainer : SettingsBase {
    private System.Collections.Generic.List<ResourceBindings> primaryItems;
    private System.Collections.Generic.List<ResourceEntry> secondaryItems;
    private System.Collections.Generic.List<ItemBinder> tertiaryItems;
    public ListBindingContainer() {
        // The object-typed wrappers let one descriptor shape serve lists of different element
        // types.
        Provider<object> primaryGetter = new Provider<object>(GetPrimaryObject);
        System.Action<object> primarySetter = new System.Action<object>(SetPrimaryObject);
        string[] primaryNames = new string[1];
        primaryNames[0] = StringTable.DecodeString(2109649555);
        Bindings.Add(new BindingDescriptor(primaryGetter, primarySetter, typeof(System.Collections.Generic.List<ResourceBindings>), primaryNames));
        Provider<object> secondaryGetter = new Provider<object>(GetSecondaryObject);
        System.Action<object> secondarySetter = new System.Action<object>(SetSecondaryObject);
        string[] secondaryNames = new string[1];
        secondaryNames[0] = StringTable.DecodeString(2109649594);
        Bindings.Add(new BindingDescriptor(secondaryGetter, secondarySetter, typeof(System.Collections.Generic.List<ResourceEntry>), secondaryNames));
        Provider<object> tertiaryGetter = new Provider<object>(GetTertiaryObject);
        System.Action<object> tertiarySetter = new System.Action<object>(SetTertiaryObject);
        string[] tertiaryNames = new string[1];
        tertiaryNames[0] = StringTable.DecodeString(2109649582);
        Bindings.Add(new BindingDescriptor(tertiaryGetter, tertiarySetter, typeof(System.Collections.Generic.List<ItemBinder>), tertiaryNames));
    }
    public System.Collections.Generic.List<ResourceBindings> GetPrimaryItems() {
        return primaryItems;
    }
    public void SetPrimaryItems(System.Collections.Generic.List<ResourceBindings> items) {
        primaryItems = items;
    }
    public System.Collections.Generic.List<ResourceEntry> GetSecondaryItems() {
        return secondaryItems;
    }
    /// <summary>
    /// This overload takes List&lt;ResourceEntry&gt; and writes secondaryItems, not primaryItems.
    /// </summary>
    public void SetPrimaryItems(System.Collections.Generic.List<ResourceEntry> items) {
        secondaryItems = items;
    }
    public System.Collections.Generic.List<ItemBinder> GetTertiaryItems() {
        return tertiaryItems;
    }
    /// <summary>
    /// This overload takes List&lt;ItemBinder&gt; and writes tertiaryItems.
    /// </summary>
    public void SetPrimaryItems(System.Collections.Generic.List<ItemBinder> items) {
        tertiaryItems = items;
    }
    private object GetPrimaryObject() {
        return GetPrimaryItems();
    }
    private void SetPrimaryObject(object value) {
        SetPrimaryItems((System.Collections.Generic.List<ResourceBindings>)value);
    }
    private object GetSecondaryObject() {
        return GetSecondaryItems();
    }
    private void SetSecondaryObject(object value) {
        // The cast selects the overload. A value of a different list type throws
        // InvalidCastException, while null passes through and clears the field.
        SetPrimaryItems((System.Collections.Generic.List<ResourceEntry>)value);
    }
    private object GetTertiaryObject() {
        return GetTertiaryItems();
    }
    private void SetTertiaryObject(object value) {
        SetPrimaryItems((System.Collections.Generic.List<ItemBinder>)value);
    }
}
