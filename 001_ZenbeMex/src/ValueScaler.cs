/// <summary>
/// Scale of kind Value that returns values unchanged except in mode 1, where GetAmount replaces
/// them; it writes its amount as a numeric element.
/// </summary>
internal sealed class ValueScaler : ScaleBase
{
    public ValueScaler()
    {
    }

    public override ScaleKind GetScaleKind()
    {
        return ScaleKind.Value;
    }

    protected override ScalarBase CreateScale()
    {
        return new ValueScaler();
    }

    protected override double ScaleValue(double value, int mode)
    {
        if (mode != 1)
        {
            return value;
        }

        return GetAmount();
    }

    public override void WriteScale(string name, AttributeWriter2 writer)
    {
        ScalarBase.WriteNumericElement(StringTable.GetString(1247028261), name, GetAmount(), writer);
    }
}
