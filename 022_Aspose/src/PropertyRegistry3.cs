internal sealed partial class PropertyRegistry3 : ResourceContainer
{
    private ObjectDescriptor descriptor;
    private PropertyRegistry2 registry;
    private System.Nullable<bool> isEnabled;
    /// <summary>
    /// Registers three descriptors in a fixed order, each pairing a getter and a setter with a
    /// value type and two names from the string table.
    /// </summary>
    public PropertyRegistry3()
    {
        this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.GetDescriptor), new System.Action<object>(this.SetDescriptor), typeof(ObjectDescriptor), new string[] { StringTable.GetString(1625626921), StringTable.GetString(1625566840) }));
        this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.GetRegistry), new System.Action<object>(this.SetRegistry), typeof(PropertyRegistry2), new string[] { StringTable.GetString(1625626917), StringTable.GetString(1625566215) }));
        // The value is a nullable bool, so the property can hold null as well as true or false;
        // its second name is empty.
        this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.GetEnabled), new System.Action<object>(this.SetEnabled), typeof(System.Nullable<bool>), new string[] { StringTable.GetString(1625626896), string.Empty }));
    }
}
