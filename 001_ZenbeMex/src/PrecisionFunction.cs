/// <summary>
/// A Precision scale function that is written out as a "precision" numeric element holding its
/// amount.
/// </summary>
internal sealed class PrecisionFunction : ScaleBase
{
    public PrecisionFunction()
    {
    }

    public override ScaleKind Kind
    {
        get
        {
            return ScaleKind.Precision;
        }
    }

    protected override ScalarBase CreateInstance()
    {
        return new PrecisionFunction();
    }

    /// <summary>
    /// Returns the input untouched for any nonzero precision, and the stored amount only when
    /// precision is 0.
    /// </summary>
    protected override double Evaluate(double value, int precision)
    {
        if (precision != 0)
            return value;

        return GetAmount();
    }

    public override void Write(string name, AttributeWriter2 writer)
    {
        ScalarBase.WriteNumericElement("precision", name, GetAmount(), writer);
    }
}
