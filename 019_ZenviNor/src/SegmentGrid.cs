/*
 * Builds a path of points from relative moves: each move is scaled, converted with
 * UnitConverter3.PointsToTwentieths and added to a running x/y position, which SetX and SetY can
 * reset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class SegmentGrid : IEnumerable<BitmapDimensions>, IEnumerable
{
	private int x;

	private int y;

	private readonly List<BitmapDimensions> points;

	private readonly float scale;

	public SegmentGrid(float scaleFactor)
	{
		points = new List<BitmapDimensions>();
		scale = scaleFactor;
	}

	[IndexerName("Point")]
	public BitmapDimensions this[int index]
	{
		get
		{
			// Out-of-range indexes give null instead of throwing, and GetLast relies on this when
			// the list is empty.
			if (index < 0 || index >= points.Count)
			{
				return null;
			}
			return points[index];
		}
	}

	public void AddPoint(int deltaX, int deltaY, bool firstFlag, bool secondFlag)
	{
		int num = UnitConverter3.PointsToTwentieths((float)deltaX * scale);
		int num2 = UnitConverter3.PointsToTwentieths((float)deltaY * scale);
		x += num;
		y += num2;
		BitmapDimensions item = new BitmapDimensions(num, num2, x, y, firstFlag, secondFlag);
		// A new point is dropped only when both it and the last point are planar, yet x and y have
		// already taken its deltas, so later points still include that move.
		if (GetLast() == null || !GetLast().IsPlanar() || !item.IsPlanar())
		{
			points.Add(item);
		}
	}

	public int GetCount()
	{
		return points.Count;
	}

	private BitmapDimensions GetLast()
	{
		return this[points.Count - 1];
	}

	internal void SetX(int value)
	{
		x = value;
	}

	internal void SetY(int value)
	{
		y = value;
	}

	internal float GetScale()
	{
		return scale;
	}

	public IEnumerator<BitmapDimensions> GetEnumerator()
	{
		return points.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
