/*
 * Base for exporters that write a raster through a clip rectangle that may extend past the image.
 * Subclasses advance the current row and supply WriteRegion. This class asks WriteRegion to fill
 * gaps before a written band and, when the clip is partial, the rows left after the last band.
 */
using SelneNo;
using SelneNo.CoreExceptions;

internal abstract class ClippedRasterBase : RawDataExporterBase
{
	protected readonly Rectangle clipRect;

	protected readonly Point clipOffset;

	protected readonly bool isPartial;

	private int currentRow;

	protected int pageWidth = -1;

	public ClippedRasterBase(RasterImage image, Rectangle bounds, ImageOptionsBase options, bool allowPartial = true)
		: base(image, bounds)
	{
		// Negated origin: offsetting by it maps image coordinates to clip-relative ones. For
		// bounds at (10, 20), image point (10, 20) becomes (0, 0).
		clipOffset = new Point(-bounds.X, -bounds.Y);
		clipRect = bounds;
		Rectangle visible = Rectangle.Intersect(image.Bounds, bounds);
		// Partial only when the clip is wider or taller than its overlap with the image, and the
		// caller allows it.
		isPartial = (visible.Width < bounds.Width || visible.Height < bounds.Height) & allowPartial;
	}

	public int GetCurrentRow()
	{
		return currentRow;
	}

	protected void SetCurrentRow(int value)
	{
		currentRow = value;
	}

	public virtual void CompleteRows()
	{
		Rectangle rect = clipRect;
		// With a clip height of 100 and the current row at 60, rows 60 to 99 are written as one
		// region.
		int remaining = rect.Height - GetCurrentRow();
		if (isPartial && remaining > 0)
		{
			WriteRegion(new Rectangle(0, GetCurrentRow(), clipRect.Width, remaining));
		}
	}

	protected abstract void WriteRegion(Rectangle region);

	protected IObjectWithBounds CreateClippedBounds()
	{
		Rectangle clipped = Rectangle.Intersect(GetRasterImage().Bounds, Bounds);
		clipped.Offset(clipOffset);
		return new BoundedObjectWrapper(clipped);
	}

	protected void WriteRows(Rectangle rows)
	{
		// The first band fixes the row width, and any later band of another width throws.
		if (pageWidth < 0)
		{
			pageWidth = rows.Width;
		}
		else if (pageWidth != rows.Width)
		{
			throw new FrameworkException(StringDecoder.DecodeString(312915060));
		}
		// Rows skipped between the current row and the band's top are written first. The current
		// row itself is left for the subclass to advance.
		if (GetCurrentRow() < rows.Y)
		{
			WriteRegion(new Rectangle(0, GetCurrentRow(), clipRect.Width, rows.Y - GetCurrentRow()));
		}
	}
}
