/// <summary>
/// Holds a 64-bit option. Reading it from a ValueReader also marks it as set; assigning it from a
/// boxed object leaves IsSet unchanged and needs a boxed long.
/// </summary>
[Option]
internal sealed class LongOption : ValueOption<long>
{
    public LongOption(DataSource source)
    {
        Source = source;
    }

    public override void Load(ValueReader reader)
    {
        Value = reader.ReadInt64();
        IsSet = true;
    }

    public override void Load(object value)
    {
        Value = (long)value;
    }

    internal override object GetBoxedValue()
    {
        return Value;
    }
}
