/// <summary>
/// Holds a string that can be set from an izv reader or from an object, and returns it as an
/// object.
/// </summary>
[kwl]
internal sealed class StringValueAdapter : ValueHolderBase<string>
{
    public StringValueAdapter(gyz owner)
    {
        babo = owner;
    }

    public override void __n26becf7b0c1abb72a306edc0(izv reader)
    {
        Value = reader.__nb52e0b8b917f93f74c50dbc8();
    }

    public override void __n26becf7b0c1abb72a306edc0(object value)
    {
        // A non-string value throws InvalidCastException, while null passes through.
        Value = (string) value;
    }

    internal override object GetValueObject()
    {
        return Value;
    }
}
