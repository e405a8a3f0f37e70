/*
 * Handles a point entity: with polyline data it moves the stream origin to the point; otherwise it
 * passes the location as a PointF to the brush's cmhn.
 */
using System;
using ZenviNor;

internal sealed class PointDrawer : ProcessorBase2
{
	public override void Process(Element5 entity, bool hasPolyLineData, IRenderState stream)
	{
		IntValueBox point = entity as IntValueBox;
		if (point == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + entity.GetType().Name);
		}
		if (hasPolyLineData)
		{
			stream.SetOrigin(point.GetLocation());
			return;
		}
		stream.GetBrush().cmhn((PointF)point.GetLocation());
	}
}
