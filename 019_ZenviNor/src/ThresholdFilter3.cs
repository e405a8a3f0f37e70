/// <summary>
/// A format handler that matches when the options' resolution value is at or below a threshold. The
/// threshold is read once from the coded value, which must be a UnitValue, via ToFloat(28).
/// </summary>
internal sealed class ThresholdFilter3 : FormatHandler
{
    private float threshold;

    public ThresholdFilter3(string name, CodedValue value) : base(name, value)
    {
        threshold = ((UnitValue)value).ToFloat(28);
    }

    public override bool Matches(RenderOptions4 options)
    {
        return options.GetResolution().GetValue() <= threshold;
    }
}
