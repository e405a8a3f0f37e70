/*
 * Fills a frame around a region, taking the brush and the region from the object table by the
 * record's indices; nothing is drawn when either lookup returns null.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RegionFillRenderer : ItemRenderer
{
	public RegionFillRenderer() : base()
	{
	}

	internal override void Render(RecordBase4 record, Graphics graphics, DrawOptions options)
	{
		FillRecord fillRecord = (FillRecord)record;
		Brush brush = options.GetBrushObject(fillRecord.v());
		Region region = options.GetRegionObject(fillRecord.d());
		if (brush != null && region != null)
		{
			RectangleF bounds = region.GetBounds(graphics);
			// The points push the bounds outward by lrd horizontally and lrc vertically, so bounds
			// (10,10,100,50) with 2 and 3 become (8,7,104,56); the scaled copy minus the original
			// leaves the ring.
			PointF[] pts = new PointF[]
			{
				new PointF(bounds.Location.X - fillRecord.lrd(), bounds.Location.Y - fillRecord.lrc()),
				new PointF(bounds.Location.X - fillRecord.lrd() + bounds.Width + fillRecord.lrd() * 2f, bounds.Location.Y - fillRecord.lrc()),
				new PointF(bounds.Location.X - fillRecord.lrd(), bounds.Location.Y - fillRecord.lrc() + bounds.Height + fillRecord.lrc() * 2f)
			};
			using (Matrix matrix = new Matrix(bounds, pts))
			using (Region frame = region.Clone())
			{
				frame.Transform(matrix);
				frame.Exclude(region);
				graphics.FillRegion(brush, frame);
			}
		}
	}
}
