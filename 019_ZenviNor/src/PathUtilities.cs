/*
 * Groups consecutive TriangleRecord blocks into runs and flattens a run into one point array; both
 * methods throw ArgumentNullException on null input.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal static class PathUtilities
{
	public static List<List<TriangleRecord>> GroupConnectedPaths(IEnumerable<SerializableBlock> blocks)
	{
		if (blocks == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923763365));
		}
		List<List<TriangleRecord>> groups = new List<List<TriangleRecord>>();
		List<TriangleRecord> current = new List<TriangleRecord>();
		foreach (SerializableBlock item in blocks)
		{
			if (item is TriangleRecord triangle)
			{
				current.Add(triangle);
			}
			else if (current.Count > 0)
			{
				groups.Add(current);
				current = new List<TriangleRecord>();
			}
		}
		if (current.Count > 0)
		{
			groups.Add(current);
		}
		return groups;
	}

	public static PointF[] BuildClosedPolygon(IEnumerable<TriangleRecord> records)
	{
		if (records == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923763424));
		}
		List<PointF> points = new List<PointF>();
		foreach (TriangleRecord item in records)
		{
			points.AddRange(item.GetPointsF());
		}
		// Prepends the last two points in order, so [A, B, C] becomes [B, C, A, B, C]; a list with
		// one point or none is left unchanged.
		if (points.Count > 1)
		{
			points.Insert(0, points[points.Count - 1]);
			points.Insert(0, points[points.Count - 2]);
		}
		return points.ToArray();
	}
}
