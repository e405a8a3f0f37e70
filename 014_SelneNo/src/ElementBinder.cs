/// <summary>
/// Holds three values in plain fields: a PropertyBag2, a SerializationRegistry and a nullable flag.
/// The constructor registers each value in the inherited entries list as an ActionBinding, which
/// bundles a getter lambda, a setter lambda that casts the boxed value to the field's type, that
/// type, and two name strings. A setter given a value of any other type throws
/// InvalidCastException. A null flag is accepted, and the flag's second name is an empty string.
/// </summary>
internal sealed class ElementBinder : PropertyContainer
{
    private PropertyBag2 sourceElement;
    private SerializationRegistry targetElement;
    private bool? isChecked;

    public ElementBinder()
    {
        entries.Add(new ActionBinding(
            () => GetSourceElement(),
            value => SetSourceElement((PropertyBag2)value),
            typeof(PropertyBag2), new string[] { StringTable.GetString(1522676029), StringTable.GetString(1522932355) }));
        entries.Add(new ActionBinding(
            () => GetTargetElement(),
            value => SetTargetElement((SerializationRegistry)value),
            typeof(SerializationRegistry), new string[] { StringTable.GetString(1522738398), StringTable.GetString(1522928618) }));
        entries.Add(new ActionBinding(
            () => GetIsChecked(),
            value => SetIsChecked((bool?)value),
            typeof(bool?), new string[] { StringTable.GetString(1522738371), string.Empty }));
    }

    public PropertyBag2 GetSourceElement()
    {
        return sourceElement;
    }

    public void SetSourceElement(PropertyBag2 value)
    {
        sourceElement = value;
    }

    public SerializationRegistry GetTargetElement()
    {
        return targetElement;
    }

    public void SetTargetElement(SerializationRegistry value)
    {
        targetElement = value;
    }

    public bool? GetIsChecked()
    {
        return isChecked;
    }

    public void SetIsChecked(bool? value)
    {
        isChecked = value;
    }
}
