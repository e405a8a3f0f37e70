/*
 * Supplies fixed page-margin values: a border width and page height of -1 each, pixels as the
 * measurement unit, the default LengthUnit for layout settings, and a footer that is always shown.
 */
using GalnoRas.Watermark;

internal sealed class WatermarkDefaults : PageMarginsBase
{
    public override double BorderWidth
    {
        get
        {
            return -1d;
        }
    }

    public override double PageHeight
    {
        get
        {
            return -1d;
        }
    }

    public override UnitOfMeasurement MeasureUnit
    {
        get
        {
            return UnitOfMeasurement.Pixel;
        }
    }

    public override LengthUnit GetLayoutSettings
    {
        get
        {
            return default(LengthUnit);
        }
    }

    public override bool ShowsFooter
    {
        get
        {
            return true;
        }
    }
}
