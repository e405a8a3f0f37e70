/*
 * Splits a segment at a target length: when its copy is shorter than segmentLength, leading items
 * move from the original into the copy until one more would reach it; returns the copy then the
 * remainder, or just the original.
 */
using System.Collections.Generic;

internal sealed class PathSplitter : ArrayBuilderBase
{
	public override PositionedElement[] FlattenPath(float segmentLength, PositionedElement curveSegment)
	{
		var segments = new List<PositionedElement>();

		var qbez = (RasterImageCopy)curveSegment;
		bool moved = false;

		var points = (RasterImageCopy)qbez.CreateCopy();
		if (points.GetLength() < segmentLength)
		{
			while (qbez.GetCount() > 0)
			{
				var p = qbez.GetItem(0);
				var q = p.Location();
				points.AddItem(p);
				if(points.GetLength() >= segmentLength)
				{
					// The item that reached segmentLength is taken back out and its location reset
					// to the value read before it was added.
					points.RemoveAt(points.GetCount() - 1);
					p.Location(q);
					break;
				}
				qbez.RemoveAt(0);
				moved = true;
			}
		}

		if (moved)
			segments.Add(points);
		segments.Add(qbez);
		return segments.ToArray();
	}
}
