/// <summary>
/// HTML-kind offset format that adds its base offset only for unit 0 and writes that offset under a
/// fixed style key.
/// </summary>
internal sealed class OffsetCalculator : BaseFormat
{
    public OffsetCalculator() : base()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BlendMode GetKind()
    {
        return BlendMode.HTML;
    }

    protected override AdjusterBase CreateClone()
    {
        return new OffsetCalculator();
    }

    protected override double ComputeOffset(double value, int unit)
    {
        // Example: value 5 with base offset 2 gives 7 for unit 0; any other unit returns 5
        // unchanged.
        if (unit != 0)
        {
            return value;
        }
        return value + GetBaseOffset();
    }

    public override void WriteEntry(string propName, IDocumentContext2 value)
    {
        AdjusterBase.WriteOffset("com.aspose.words.els.style.margin.0", propName, GetBaseOffset(), value);
    }
}
