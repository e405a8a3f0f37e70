/*
 * Handles EdgePoints elements only, rejecting others with ArgumentException. It either sets the
 * clip bounds to the segment's area or hands the brush the area, end point and start point, in
 * that order.
 */
using System;

internal sealed class SegmentWriter2 : ProcessorBase2
{
	public override void Process(Element5 element, bool boundsOnly, IRenderState state)
	{
		var segment = element as EdgePoints;
		if (segment == null)
		{
			throw new System.ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}

		if (boundsOnly)
		{
			state.SetClipBounds(segment.GetArea());
		}
		else
		{
			state.GetBrush().DrawLine(segment.GetArea(), segment.GetEndPoint(), segment.GetStartPoint());
		}
	}
}
