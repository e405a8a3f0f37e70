/// <summary>
/// Holds a string option value, set either by reading a string from a ValueReader or by casting an
/// object, which fails for values that are not strings.
/// </summary>
[ValueHolder]
internal sealed class StringOption : OptionBase<string>
{
    public StringOption(ValueContext context)
    {
        this.context = context;
    }

    public override void SetValue(ValueReader reader)
    {
        Value = reader.ReadString();
    }

    public override void SetObjectValue(object value)
    {
        Value = (string)value;
    }

    internal override object GetValueObject()
    {
        object value = Value;
        return value;
    }
}
