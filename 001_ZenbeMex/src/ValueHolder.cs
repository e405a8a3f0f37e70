/// <summary>
/// Record parser that reads one colour from its parameters on creation and returns it later.
/// </summary>
internal sealed class ValueHolder : RecordParser4
{
    private ColorValue2 value;

    public ValueHolder() { }

    protected override void OnCreated() { SetValue(GetParameters().ReadColor()); }

    public ColorValue2 GetValue() { return value; }
    private void SetValue(ColorValue2 color) { value = color; }
}
