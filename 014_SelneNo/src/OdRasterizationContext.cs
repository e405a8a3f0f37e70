/*
 * Mutable state shared by the per-record handlers while a page is rendered. Render walks
 * page.Records in order, creates a handler for each record through OdObjectFactory and passes it
 * this context, so a value set while one record is handled is seen by later ones. The context owns
 * the TextRenderer built from the options and disposes of it along with itself.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.ImageOptions;

internal sealed class OdRasterizationContext : DisposableObject
{
	/// <summary>
	/// Created once in the constructor and shared by every Render call until the context is
	/// disposed.
	/// </summary>
	private readonly TextRenderer rasterizer;

	private bool closed;

	private PointF[] points;

	private RectangleF bounds;

	private int styleIndex;

	private bool filled;

	private SizeF pageSize;

	/// <summary>
	/// The style and the extra state start as fresh instances and visible starts true; points stays
	/// null until a handler sets it.
	/// </summary>
	private OdGraphicStyle graphicStyle = new OdGraphicStyle();

	private BoundsHolder extraState = new BoundsHolder();

	private bool visible = true;

public OdRasterizationContext(VectorRasterizationOptions options)
	{
		rasterizer = new TextRenderer(options);
	}

internal TextRenderer GetRasterizer()
	{
		return rasterizer;
	}

internal bool GetClosed()
	{
		return closed;
	}

internal void SetClosed(bool value)
	{
		closed = value;
	}

internal PointF[] GetPoints()
	{
		return points;
	}

internal void SetPoints(PointF[] value)
	{
		points = value;
	}

internal RectangleF GetBounds()
	{
		return bounds;
	}

internal void SetBounds(RectangleF value)
	{
		bounds = value;
	}

internal int GetStyleIndex()
	{
		return styleIndex;
	}

internal void SetStyleIndex(int value)
	{
		styleIndex = value;
	}

internal bool GetFilled()
	{
		return filled;
	}

internal void SetFilled(bool value)
	{
		filled = value;
	}

internal BoundsHolder GetExtraState()
	{
		return extraState;
	}

internal void SetExtraState(BoundsHolder value)
	{
		extraState = value;
	}

internal SizeF GetPageSize()
	{
		return pageSize;
	}

internal void SetPageSize(SizeF value)
	{
		pageSize = value;
	}

internal OdGraphicStyle GetGraphicStyle()
	{
		return graphicStyle;
	}

internal void SetGraphicStyle(OdGraphicStyle value)
	{
		graphicStyle = value;
	}

internal bool GetVisible()
	{
		return visible;
	}

internal void SetVisible(bool value)
	{
		visible = value;
	}

public void Render(IPageRenderable page)
	{
		foreach (OdObject record in page.Records)
		{
			OdObjectFactory.CreateHandler(record).aagl(this, record);
		}
	}

protected override void ReleaseManagedResources()
	{
		if (rasterizer != null)
		{
			rasterizer.Dispose();
		}
		base.ReleaseManagedResources();
	}
}
