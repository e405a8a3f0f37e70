/// <summary>
/// Exposes two typed properties through the inherited entries list as ActionBinding entries,
/// primary first and secondary second. Each binding gets an object-typed getter and setter that
/// forward to the typed accessors. Each also carries the property's type and two names taken from
/// StringTable.
/// </summary>
internal sealed class PropertyBindingSet2 : PropertyContainer
{
    private ImageSource2 primary;

    private BindableSettings2 secondary;

    public PropertyBindingSet2()
    {
        entries.Add(new ActionBinding(new ValueFactory<object>(GetPrimaryValue), new System.Action<object>(SetPrimaryValue), typeof(ImageSource2), new string[] { StringTable.GetString(1522738987), StringTable.GetString(1522738971) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetSecondaryValue), new System.Action<object>(SetSecondaryValue), typeof(BindableSettings2), new string[] { StringTable.GetString(1522924868), StringTable.GetString(1522932355) }));
    }

    public ImageSource2 GetPrimary()
    {
        return primary;
    }

    public void SetPrimary(ImageSource2 value)
    {
        primary = value;
    }

    public BindableSettings2 GetSecondary()
    {
        return secondary;
    }

    public void SetSecondary(BindableSettings2 value)
    {
        secondary = value;
    }

    private object GetPrimaryValue()
    {
        return GetPrimary();
    }

    /// <summary>
    /// The cast throws InvalidCastException when given a non-null value of another type; the same
    /// holds for SetSecondaryValue.
    /// </summary>
    private void SetPrimaryValue(object value)
    {
        SetPrimary((ImageSource2)value);
    }

    private object GetSecondaryValue()
    {
        return GetSecondary();
    }

    private void SetSecondaryValue(object value)
    {
        SetSecondary((BindableSettings2)value);
    }
}
