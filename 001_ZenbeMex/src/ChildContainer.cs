/// <summary>
/// Holds per-element sizing and font data on top of FieldBase2. Width and height start as NaN until
/// SetWidth or SetHeight runs, and the font name and style start null. GetMetrics builds a
/// MeasureReader from exfe().eclc() on its first call and returns that same cached instance on
/// later calls.
/// </summary>
internal sealed class ChildContainer : FieldBase2
{
    public ChildContainer(StyleIndex d) : base(d)
    {
    }

    public double GetWidth()
    {
        return width;
    }

    public void SetWidth(double d)
    {
        width = d;
    }

    public double GetHeight()
    {
        return height;
    }

    public void SetHeight(double d)
    {
        height = d;
    }

    public string GetFontName()
    {
        return fontName;
    }

    public void SetFontName(string d)
    {
        fontName = d;
    }

    public string GetFontStyle()
    {
        return fontStyle;
    }

    public void SetFontStyle(string d)
    {
        fontStyle = d;
    }

    public MeasureReader GetMetrics()
    {
        if (metrics == null)
            metrics = new MeasureReader(exfe().eclc());
        return metrics;
    }

    private string fontName;
    private string fontStyle;
    private MeasureReader metrics;
    private double width = double.NaN;
    private double height = double.NaN;

}
