/*
 * Presents a document section's page size and margins through PageMarginsBase. Each property reads
 * section.PageSetup again on every call instead of caching it, so changes made to the section
 * later show at once. MeasureUnit and GetLayoutSettings both report points, matching those values.
 */
using ZenbeMex;
using GalnoRas.Watermark;

internal sealed class PageSetupMetrics : PageMarginsBase
{
	private readonly Section section;

	public PageSetupMetrics(Section section)
	{
		this.section = section;
	}

	public override double PageWidth
	{
		get
		{
			return section.PageSetup.PageWidth;
		}
	}

	public override double PageHeight
	{
		get
		{
			return section.PageSetup.PageHeight;
		}
	}

	public override double LeftMargin
	{
		get
		{
			return section.PageSetup.LeftMargin;
		}
	}

	public override double RightMargin
	{
		get
		{
			return section.PageSetup.RightMargin;
		}
	}

	public override double TopMargin
	{
		get
		{
			return section.PageSetup.TopMargin;
		}
	}

	public override double BottomMargin
	{
		get
		{
			return section.PageSetup.BottomMargin;
		}
	}

	/// <summary>
	/// ZenbeMex PageSetup reports sizes in points, and this unit must agree with the values
	/// above.
	/// </summary>
	public override UnitOfMeasurement MeasureUnit
	{
		get
		{
			return UnitOfMeasurement.Point;
		}
	}

	public override LengthUnit GetLayoutSettings => LengthUnit.Point;
}
