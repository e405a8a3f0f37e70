/// <summary>
/// Binds the selected item and the selected index settings.
/// </summary>
internal sealed class ItemBinding : SettingsBase
{
    private NullableIntSetting selectedItem;

    private int selectedIndex;

    public ItemBinding()
    {
        // Registers one descriptor per field, each pairing a getter delegate and a setter delegate
        // with the value type and one name.
        adhe.Add(new BindingDescriptor(delegate
        {
            return this.GetSelectedItem();
        }, delegate (object value)
        {
            // The setter casts its argument, so a value of any other type throws
            // InvalidCastException.
            this.SetSelectedItem((NullableIntSetting)value);
        }, typeof(NullableIntSetting), new string[1]
        {
            StringTable.DecodeString(2109502383)
        }));
        adhe.Add(new BindingDescriptor(delegate
        {
            return this.GetSelectedIndex();
        }, delegate (object value)
        {
            // Unboxing with (int) means a boxed long or other numeric type throws rather than
            // converting.
            this.SetSelectedIndex((int)value);
        }, typeof(int), new string[1]
        {
            StringTable.DecodeString(2109640567)
        }));
    }

    public NullableIntSetting GetSelectedItem()
    {
        return this.selectedItem;
    }

    public void SetSelectedItem(NullableIntSetting value)
    {
        this.selectedItem = value;
    }

    /// <summary>
    /// Gets the selected index.
    /// </summary>
    public int GetSelectedIndex()
    {
        return this.selectedIndex;
    }

    /// <summary>
    /// Sets the selected index.
    /// </summary>
    public void SetSelectedIndex(int value)
    {
        this.selectedIndex = value;
    }
}
