/// <summary>
/// Holds a short option, set either from a ValueReader call or by unboxing a raw object, which must
/// be a boxed short.
/// </summary>
[ValueHolder]
internal sealed class ShortValueAdapter : OptionBase<short>
{
    public ShortValueAdapter(ValueContext type) => cmfu = type;

    public override void ReadValue(ValueReader jsonReader) => Value = jsonReader.__n1dc3f42530b2d414cde93e3a();

    public override void ReadValue(object rawValue) => Value = (short) rawValue;

    internal override object GetBoxedValue() => Value;
}
