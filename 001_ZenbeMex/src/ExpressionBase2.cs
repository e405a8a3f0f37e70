/// <summary>
/// Abstract base for measurable expressions that carry a settable label; Clone makes a shallow
/// memberwise copy that shares any referenced objects.
/// </summary>
internal abstract class ExpressionBase2
{
    private string label;

    public abstract double Measure(ITextMeasurer2 measurer);

    protected ExpressionBase2()
    {
    }

    internal virtual ExpressionBase2 Clone()
    {
        return (ExpressionBase2)MemberwiseClone();
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }
}
