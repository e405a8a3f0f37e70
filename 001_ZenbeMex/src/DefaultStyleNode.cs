/// <summary>
/// Offset scale that shifts only values on axis 1 by the amount from GetAmount; e.g. value 10 with
/// amount 2 gives 12 on axis 1 and stays 10 on any other axis.
/// </summary>
internal sealed class DefaultStyleNode : ScaleBase
{
    public DefaultStyleNode()
    {
    }

    public override ScaleKind Kind
    {
        get { return ScaleKind.Offset; }
    }

    protected override ScalarBase CreateClone()
    {
        return new DefaultStyleNode();
    }

    protected override double ApplyOffset(double value, int axis)
    {
        if (axis != 1)
            return value;

        return value + GetAmount();
    }

    public override void LogMessage(string name, AttributeWriter2 writer)
    {
        ScalarBase.WriteNumericElement(StringTable.Get(1247260288), name, GetAmount(), writer);
    }
}
