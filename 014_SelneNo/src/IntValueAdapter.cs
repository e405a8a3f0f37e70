/// <summary>
/// Holds an int option, set either from a ValueReader call or by unboxing a raw object, and returns
/// it boxed.
/// </summary>
[ValueHolder]
internal sealed class IntValueAdapter : OptionBase<int>
{
    public IntValueAdapter(ValueContext type) => cmfu = type;

    public override void ReadValue(ValueReader jsonReader) => Value = jsonReader.__n552d7f9e083a9383977286f8();

    public override void ReadValue(object rawValue) => Value = (int) rawValue;

    internal override object GetBoxedValue() => Value;
}
