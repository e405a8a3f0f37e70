/*
 * Applies a WMF LineTo record. In move-only mode it only sets the offset. Otherwise it adds a line
 * from the path's last point to the record's point and makes that point current. Any other record
 * type throws ArgumentException.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class LineToRecordHandler : WmfObjectHandler
{
	public LineToRecordHandler()
	{
	}

	public override void ProcessObject(WmfObject wmfObject, bool moveOnly, IBorderSettings settings)
	{
		WmfLineTo lineTo = wmfObject as WmfLineTo;
		if (lineTo == null)
		{
			throw new ArgumentException(GetType().Name + " can't be processed with a gfx bridge. Object is not L++++++++++++++++++++++++++++++++++++++++++++++++++ineTo, but " + wmfObject.GetType().Name);
		}
		if (moveOnly)
		{
			settings.SetOffset(lineTo.Point);
			return;
		}
		Point Value = lineTo.Point;
		// The line starts at the path's last point and not at the stored current point, so the
		// path must already hold a point.
		settings.GetStyle().AddLine(settings.GetStyle().GetPath().GetLastPoint(), (PointF)Value);
		settings.GetStyle().SetCurrentPoint((PointF)Value);
	}
}
