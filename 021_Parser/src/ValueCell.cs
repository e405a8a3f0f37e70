/// <summary>
/// Operand holding one object: GetValue and SetValue forward to GetValue3 and SetValue3, while
/// Assign and Clone copy the value reference and pass the evh() result to azl.
/// </summary>
internal sealed class ValueCell : OperandBase
{
    private object value;

    public object GetValue3() => this.value;

    public void SetValue3(
        object value) =>
        this.value = value;

    public override object GetValue() => this.GetValue3();

    public override void SetValue(
        object value) =>
        this.SetValue3(value);

    public override OperandBase Assign(
        OperandBase source)
    {
        this.azl(source.evh());

        this.SetValue3(source.GetValue());

        return this;
    }

    public override OperandBase Clone()
    {
        var clone = new ValueCell();

        clone.SetValue3(this.value);

        clone.azl(this.evh());

        return clone;
    }
}
