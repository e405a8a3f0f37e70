/// <summary>
/// Holds a string option tied to an OptionSource; the value is read from an IValueReader or cast
/// from an object, and returned as object.
/// </summary>
[Marker]
internal sealed class StringValueHolder : OptionBase<string> {
    public StringValueHolder(OptionSource source) {
        Source = source;
    }
    public override void SetValue(IValueReader reader) {
        Value = reader.ReadString();
    }
    public override void SetValue(object value) {
        Value = (string)value;
    }
    internal override object GetValue() {
        string value = Value;
        return value;
    }
}
