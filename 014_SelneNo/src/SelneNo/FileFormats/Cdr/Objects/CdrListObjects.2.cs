/*
 * Container that records a page size, fill, opacity-fill, outline and style ids, and an opacity.
 * When asked, it pushes the page size onto the nearest enclosing CdrPage.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public class CdrListObjects : CdrObjectContainer
{
	private double pageWidth;

	private double pageHeight;

	private int fillId;

	private int opacityFillId;

	private int outLineId;

	private int styleId;

	private double opacity;

	/// <summary>
	/// Starts with IsLoaded true, whereas the field otherwise defaults to false.
	/// </summary>
	[DefaultConstructor]
	public CdrListObjects()
	{
		IsLoaded = true;
	}

	[Serialized]
	public double PageWidth
	{
		get
		{
			return pageWidth;
		}
		set
		{
			pageWidth = value;
		}
	}

	[Serialized]
	public double PageHeight
	{
		get
		{
			return pageHeight;
		}
		set
		{
			pageHeight = value;
		}
	}

	[Serialized]
	public int FillId
	{
		get
		{
			return fillId;
		}
		set
		{
			fillId = value;
		}
	}

	[Serialized]
	public int OpacityFillId
	{
		get
		{
			return opacityFillId;
		}
		set
		{
			opacityFillId = value;
		}
	}

	[Serialized]
	public int OutLineId
	{
		get
		{
			return outLineId;
		}
		set
		{
			outLineId = value;
		}
	}

	[Serialized]
	public int StyleId
	{
		get
		{
			return styleId;
		}
		set
		{
			styleId = value;
		}
	}

	[Serialized]
	public double Opacity
	{
		get
		{
			return opacity;
		}
		set
		{
			opacity = value;
		}
	}

	internal override void UpdatePageSize()
	{
		// Both sizes must be positive, so zero or negative values leave the page untouched; with
		// no CdrPage ancestor, nothing changes either.
		if (PageWidth > 0.0 && PageHeight > 0.0)
		{
			CdrPage cdrPage = CdrObject.FindPageAncestor(this);
			if (cdrPage != null)
			{
				// Values go through CdrConversion.ToPixels before being written, so the page holds
				// pixel sizes.
				cdrPage.PageWidth = CdrConversion.ToPixels(PageWidth);
				cdrPage.PageHeight = CdrConversion.ToPixels(PageHeight);
			}
		}
	}
}
