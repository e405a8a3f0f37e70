/// <summary>
/// Exposes opacity, location and median point location by reading and writing them straight through
/// to a held SeriesStyle, which the public constructor creates and the internal one receives.
/// </summary>
[Tag]
internal sealed class FillSettingsAdapter : TransparencyPoint
{
    private SeriesStyle style;

    public FillSettingsAdapter()
    {
        this.style = new SeriesStyle();
        // Only the parameterless path sets 50; a supplied style keeps its own value.
        this.style.MedianPointLocation = 50; // default MPL value 
    }

    internal FillSettingsAdapter(SeriesStyle style)
    {
        this.style = style;
    }

    public double Opacity
    {
        get { return this.style.Opacity; }
        set { this.style.Opacity = value; }
    }

    public int Location
    {
        get { return this.style.Location; }
        set { this.style.Location = value; }
    }

    public int MedianPointLocation
    {
        get { return this.style.MedianPointLocation; }
        set { this.style.MedianPointLocation = value; }
    }
}
