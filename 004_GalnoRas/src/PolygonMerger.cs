/*
 * Combines polygons pairwise by working on their boundaries. For each pair, each boundary is cut
 * at its crossings with the other polygon into open runs lying outside that other polygon. Runs
 * from the two pools are then chained end to start, preferring the other pool, until no run starts
 * where the chain ends, and the chain is stored as one result. MergePolygons folds each further
 * input into the pieces produced so far, and the run pools are consumed as chaining proceeds.
 */
using System.Collections.Generic;
using System.Drawing;

internal static class PolygonMerger
{
    internal static IList<PointPath> MergePolygons(List<PointPath> polygons)
    {
        // Zero or one polygon comes back as the same list object, not a copy.
        if (polygons.Count < 2)
            return polygons;
        IList<PointPath> firstStepList = new List<PointPath>(1);
        firstStepList.Add(polygons[0]);
        IList<PointPath> intersectionPolygons = firstStepList;
        // Each pass replaces the working set with the pieces from combining every current piece
        // with the next input; if a pass yields none, every later pass does too and the result is
        // empty.
        for (int i = 1; i < polygons.Count; i++)
        {
            intersectionPolygons = new List<PointPath>();
            for (int j = 0; j < firstStepList.Count; j++)
                foreach (var merged in CreateIntersectionPolygons(firstStepList[j], polygons[i]))
                    intersectionPolygons.Add(merged);
            firstStepList = intersectionPolygons;
        }
        return intersectionPolygons;
    }

    private static IList<PointPath> CreateIntersectionPolygons(PointPath poly1, PointPath poly2)
    {
        poly1.SetClosed(true);
        poly2.SetClosed(true);
        // Runs of the first polygon outside the second, and of the second outside the first, form
        // the two pools that get chained.
        var firstPool = SplitPolygon(poly1, poly2);
        var secondPool = SplitPolygon(poly2, poly1);
        var result = CreateIntersectionPolygons(firstPool, secondPool);
        return result;
    }

    private static PointPath TakeConnectedPolygon(PointPath poly, IList<PointPath> polygons)
    {
        var lastPoint = poly.GetPoints()[poly.GetPoints().GetCount() - 1];
        for (int i = 0; i < polygons.Count; i++)
        {
            var polygon = polygons[i];
            var firstPoint = polygon.GetPoints()[0];
            if (GeometryHelpers.AreApproximatelyEqual(lastPoint, firstPoint))
            {
                polygons.Remove(polygon);
                return polygon;
            }
        }
        return null;
    }

    private static IList<PointPath> SplitPolygon(PointPath polygon, PointPath clipPolygon)
    {
        if (polygon.GetPoints().GetCount() == 0)
            return new List<PointPath>();
        PointPath current = new PointPath();
        IList<PointPath> parts = new List<PointPath>();
        // The loop runs one step past the last vertex and handles edge 0→1 again, so a run still
        // open after the closing edge continues through vertex 0 to that edge's first crossing.
        for (int i = 0; i <= polygon.GetPoints().GetCount(); i++)
        {
            int startIndex = i == polygon.GetPoints().GetCount() ? 0 : i;
            int endIndex = startIndex == polygon.GetPoints().GetCount() - 1 ? 0 : startIndex + 1;
            PointF startPoint = polygon.GetPoints()[startIndex];
            PointF endPoint = polygon.GetPoints()[endIndex];
            bool startInside = clipPolygon.ContainsPoint(startPoint);
            bool endInside = clipPolygon.ContainsPoint(endPoint);
            if (!startInside)
                current.GetPoints().Add(startPoint);
            PointFList crossings = FindCrossingLines(new LineSegment(startPoint, endPoint), clipPolygon);
            // Edges with one or two crossings split the run; the crossing nearest the edge start
            // either ends the current run or begins the next one.
            if (crossings.GetCount() != 0 && crossings.GetCount() <= 2)
            {
                OrderByDistance(startPoint, crossings);
                current.GetPoints().Add(crossings[0]);
                // With both ends inside and two crossings the edge dips outside between them, so
                // the run is exactly that stretch.
                if (crossings.GetCount() == 2 && endInside && startInside)
                    current.GetPoints().Add(crossings[1]);
                if (endInside || !startInside)
                {
                    current.RemoveRedundantPoints(false);
                    parts.Add(current);
                    current = new PointPath();
                }
                // With both ends outside and two crossings the edge passes through the clip, so
                // the second crossing starts the next run.
                if (crossings.GetCount() == 2 && !endInside && !startInside)
                    current.GetPoints().Add(crossings[1]);
            }
        }
        if (current.GetPoints().GetCount() > 1)
        {
            current.RemoveRedundantPoints(false);
            parts.Add(current);
        }
        return parts;
    }

    private static void OrderByDistance(PointF startPoint, PointFList points)
    {
        if (points.GetCount() < 2)
            return;
        // Reverses the pair when the second crossing is within the first crossing's distance of
        // the start, so index 0 is the crossing met first along the edge.
        if (GeometryHelpers.IsWithinDistance(startPoint, points[1], GeometryHelpers.GetDistance(startPoint, points[0])))
            points.Reverse();
    }

	
	private static IList<PointPath> CreateIntersectionPolygons(IList<PointPath> poly1Pool, IList<PointPath> poly2Pool)
	{
		var intersectionPolygons = new List<PointPath>();
		PointPath poly = new PointPath();
		var poolers = new List<IList<PointPath>>() { poly1Pool, poly2Pool };
		// Chaining starts with the first run of pool 0, or of pool 1 when pool 0 is empty.
		var counters = MovePolygon(poolers, 0);

		PointPath secondMovedPolygon = MovePolygon(poolers, counters[0], counters[1]);
	    while (secondMovedPolygon != null)
		{
            JoinPolygons(secondMovedPolygon, poly);
			// The next run is sought first in the pool other than the one the current run came
			// from.
			int newPoolNo = counters[0] == 0 ? 1 : 0;
			counters = MovePolygon(secondMovedPolygon, poolers, newPoolNo);
			if (counters == null)
			{
                // When no run starts at the chain's end, a single remaining run ending at the
                // chain's start is prepended without its duplicate last point, which ends the
                // loop; otherwise the chain is stored and a fresh one starts.
                var previousPoly = FindConnectionPolygon(poolers, poly.GetPoints()[0]);
			    if (previousPoly != null)
			    {
			        poly.GetPoints().InsertRange(0, previousPoly.GetPoints().GetRange(0, previousPoly.GetPoints().GetCount() - 1));
                    break;
			    }
			    else
			    {
                    JoinPolygons(poly, intersectionPolygons);
                    poly = new PointPath();
			        int newPoolNo2 = newPoolNo == 0 ? 1 : 0;
			        counters = MovePolygon(poolers, newPoolNo2);
			    }

			}
			secondMovedPolygon = MovePolygon(poolers, counters[0], counters[1]);
		}
		JoinPolygons(poly, intersectionPolygons);
	    return intersectionPolygons;
	}

	private static PointPath MovePolygon(List<IList<PointPath>> polygonPools, int poolPos, int polyPos)
	{
		if (polygonPools[poolPos].Count <= polyPos)
			return null;
		var polygon = polygonPools[poolPos][polyPos];
		polygonPools[poolPos].Remove(polygon);
		return polygon;
	}

	/// <summary>
	/// Finds the polygon that starts where the given polygon ends.
	/// </summary>
	/// <param name="poly">The poly.</param>
	/// <param name="polygonPools">The polygon pools.</param>
	/// <param name="poolPos">The pool pos.</param>
	/// <returns>The pool and polygon positions, or null.</returns>
	private static int[] MovePolygon(PointPath poly, List<IList<PointPath>> polygonPools, int poolPos)
	{
		// Only positions are returned; the run stays in its pool until the three-argument overload
		// removes it.
		var lastPoint = poly.GetPoints()[poly.GetPoints().GetCount() - 1];
		for (int j = 0; j < 2; j++)
		{
            var pool = polygonPools[poolPos];
            for (int i = 0; i < pool.Count; i++)
            {
                var polygon = pool[i];
                var firstPoint = polygon.GetPoints()[0];
                if (GeometryHelpers.AreApproximatelyEqual(lastPoint, firstPoint))
                {
                    return new int[] { poolPos, i };
                }
            }
		    poolPos = poolPos == 0 ? 1 : 0;
		}
		return null;
	}

	private static PointPath FindConnectionPolygon(
		List<IList<PointPath>> polygonPool, PointF point)
	{
		if (polygonPool[0].Count + polygonPool[1].Count == 1)
		{
            var polygon = polygonPool[0].Count == 1 ? polygonPool[0][0] : polygonPool[1][0];
            var lastPoint = polygon.GetPoints()[polygon.GetPoints().GetCount() - 1];
            if (GeometryHelpers.AreApproximatelyEqual(point, lastPoint))
                return polygon;
		}
		return null;
	}

	private static int[] MovePolygon(List<IList<PointPath>> polygonPool, int poolPos)
	{
       
		if (polygonPool[poolPos].Count == 0)
			if (poolPos == 0)
				poolPos = 1;
			else
				poolPos = 0;
		return new int[] { poolPos, 0 };
	}

	private static void JoinPolygons(PointPath poly, IList<PointPath> polygons)
	{
		// Chains of two points or fewer enclose no area and are discarded, and a closing point
		// equal to the first is removed.
		if (poly.GetPoints().GetCount() <= 2)
			return;
		var firstPoint = poly.GetPoints()[0];
		if (GeometryHelpers.AreApproximatelyEqual(firstPoint, poly.GetPoints()[poly.GetPoints().GetCount() - 1]))
		    poly.GetPoints().RemoveAt(poly.GetPoints().GetCount() - 1);
		polygons.Add(poly);
	}

	private static void JoinPolygons(PointPath firstPolygon, PointPath secondPolygon)
	{
		var firstPoint = firstPolygon.GetPoints()[0];
		// A shared joint point is written once: when the chain already ends where the run starts,
		// the run's first point is skipped.
		if (secondPolygon.GetPoints().GetCount() == 0 || !GeometryHelpers.AreApproximatelyEqual(
			secondPolygon.GetPoints()[secondPolygon.GetPoints().GetCount() - 1], firstPoint))
            secondPolygon.GetPoints().AddRange(firstPolygon.GetPoints());
		else
            secondPolygon.GetPoints().AddRange(firstPolygon.GetPoints().GetRange(1, firstPolygon.GetPoints().GetCount() - 1));
	}

	private static PointFList FindCrossingLines(LineSegment line, PointPath polygon)
	{
		var intersectionPoints = new PointFList();
		var point = new PointF[1];
		for (int j = 0; j < polygon.GetPoints().GetCount(); j++)
		{
            int secondLineStartPoint = j < polygon.GetPoints().GetCount() - 1
                ? j + 1
                : 0;
            var secondLine = new LineSegment(polygon.GetPoints()[j], polygon.GetPoints()[secondLineStartPoint]);
			// The single-element array receives the crossing point and is reused for every edge,
			// so its value is copied into the list right away.
			if (LineSegment.IntersectsWithOutputFlag(line, secondLine, point, false))
                intersectionPoints.Add(point[0]);
		}
		return intersectionPoints;
	}
}
