/*
 * Base for page layout geometry: subclasses supply page size and units, and may override margins
 * and header or footer flags; usable space is the page size minus the margins.
 */
using GalnoRas.Watermark;

internal abstract class PageMarginsBase
{
    /// <summary>
    /// With all margins left at their zero defaults this equals PageWidth(); for example, a width
    /// of 612 with margins of 72 each gives 468.
    /// </summary>
    public double GetHorizontalSpace()
    {
        return PageWidth() - LeftMargin() - RightMargin();
    }

    public double GetVerticalSpace()
    {
        return PageHeight() - TopMargin() - BottomMargin();
    }

    public virtual double LeftMargin()
    {
        return 0.0;
    }

    public virtual double RightMargin()
    {
        return 0.0;
    }

    public virtual double TopMargin()
    {
        return 0.0;
    }

    public virtual double BottomMargin()
    {
        return 0.0;
    }

    public virtual bool ShowsHeader()
    {
        return false;
    }

    public virtual bool ShowsFooter()
    {
        return false;
    }

    public abstract double PageWidth();

    public abstract double PageHeight();

    public abstract UnitOfMeasurement MeasureUnit();

    public abstract LengthUnit GetLayoutSettings();
}
