/*
 * Collects path points and their segment types in two parallel lists, which AddSegment keeps the
 * same length, plus a closed flag. GetPoints and GetSegments return new arrays in insertion order,
 * so changes to those arrays do not reach the lists.
 */
using System;
using System.Collections;
using System.Drawing;

internal sealed class PathBuilder4
{
	private readonly ArrayList points;

	private readonly ArrayList segmentTypes;

	private bool closed;

	internal PathBuilder4()
	{
		points = new ArrayList();
		segmentTypes = new ArrayList();
	}

	internal bool IsClosed()
	{
		return closed;
	}

	internal void SetClosed(bool value)
	{
		closed = value;
	}

	internal SegmentType2[] GetSegments()
	{
		SegmentType2[] result = new SegmentType2[segmentTypes.Count];
		segmentTypes.CopyTo(result);
		return result;
	}

	internal PointF[] GetPoints()
	{
		PointF[] result = new PointF[points.Count];
		points.CopyTo(result);
		return result;
	}

	internal void AddSegment(PointF point, SegmentType2 segmentType)
	{
		points.Add(point);
		segmentTypes.Add(segmentType);
	}
}
