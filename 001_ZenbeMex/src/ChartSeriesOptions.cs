/// <summary>
/// Holds seven values for a styled object: a ChartKind, a width and a height as doubles, and four
/// objects of other types. Each sits behind a get and set method pair that reads or writes a
/// private field without checks. The StyleIndex given to the constructor goes straight to
/// FieldBase2 and is not read here. Fields that are never set keep their types' default values.
/// </summary>
internal sealed class ChartSeriesOptions : FieldBase2
{
    public ChartSeriesOptions(StyleIndex styleIndex) : base(styleIndex)
    {
    }

    public ChartKind GetBrush()
    {
        return this.brush;
    }

    public void SetBrush(ChartKind value)
    {
        this.brush = value;
    }

    public double GetWidth()
    {
        return this.width;
    }

    public void SetWidth(double value)
    {
        this.width = value;
    }

    public double GetHeight()
    {
        return this.height;
    }

    public void SetHeight(double value)
    {
        this.height = value;
    }

    public SourceNode2 GetOutline()
    {
        return this.outline;
    }

    public void SetOutline(SourceNode2 value)
    {
        this.outline = value;
    }

    public TextMeasurement GetShadow()
    {
        return this.shadow;
    }

    public void SetShadow(TextMeasurement value)
    {
        this.shadow = value;
    }

    public OptionSet GetGlow()
    {
        return this.glow;
    }

    public void SetGlow(OptionSet value)
    {
        this.glow = value;
    }

    public ChildContainer GetReflection()
    {
        return this.reflection;
    }

    public void SetReflection(ChildContainer value)
    {
        this.reflection = value;
    }

    private ChartKind brush;

    private double width;

    private double height;

    private SourceNode2 outline;

    private TextMeasurement shadow;

    private OptionSet glow;

    private ChildContainer reflection;
}
