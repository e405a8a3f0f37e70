/// <summary>
/// Exposes four edge values, each registered in the inherited FieldNames list as a binding
/// descriptor. Each descriptor pairs a getter and setter closure with the value's type and its
/// four-character key, so base-class code can read and write the properties by key.
/// </summary>
internal sealed class PropertyBindings3 : SettingsBase
{
    public PropertyBindings3() : base()
    {
        this.FieldNames.Add(new BindingDescriptor(
            this.LeftGetterClosure, this.LeftSetterClosure, typeof(int?), new string[] { "Left" }));

        this.FieldNames.Add(new BindingDescriptor(
            this.RightGetterClosure, this.RightSetterClosure, typeof(int?), new string[] { "Rght" }));

        this.FieldNames.Add(new BindingDescriptor(
            this.TopGetterClosure, this.TopSetterClosure, typeof(ItemOwner2), new string[] { "Top " }));

        this.FieldNames.Add(new BindingDescriptor(
            this.BottomGetterClosure, this.BottomSetterClosure, typeof(EdgeValue), new string[] { "Btom" }));
    }

    public int? Left { get; set; }
    object LeftGetterClosure()
    {
        return this.Left;
    }
    void LeftSetterClosure(object value)
    {
        // The cast accepts null or a boxed int; any other type throws InvalidCastException.
        this.Left = (int?)value;
    }

    public int? Right { get; set; }
    object RightGetterClosure()
    {
        return this.Right;
    }
    void RightSetterClosure(object value)
    {
        this.Right = (int?)value;
    }

    public ItemOwner2 Top { get; set; }
    object TopGetterClosure()
    {
        return this.Top;
    }
    void TopSetterClosure(object value)
    {
        this.Top = (ItemOwner2)value;
    }

    public EdgeValue Bottom { get; set; }
    object BottomGetterClosure()
    {
        return this.Bottom;
    }
    void BottomSetterClosure(object value)
    {
        this.Bottom = (EdgeValue)value;
    }
}
