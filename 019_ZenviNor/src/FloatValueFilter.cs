/// <summary>
/// Matches when the options' resolution, as a float, exactly equals the value extracted at
/// construction.
/// </summary>
internal sealed class FloatValueFilter : FormatHandler
{
    private float expectedValue;

    public FloatValueFilter(string name, CodedValue value)
        : base(name, value)
    {
        this.expectedValue = ((UnitValue)value).GetSingle(28);
    }

    public override bool Matches(RenderOptions4 options)
    {
        return options.GetResolution().ToSingle() == this.expectedValue;
    }
}
