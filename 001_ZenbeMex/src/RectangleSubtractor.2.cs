/*
 * Subtracts a hole rectangle from a source rectangle and returns the remaining area as up to four
 * rectangles. Subtract handles the simple cases and clips the hole to the source;
 * SubtractContained then builds top, bottom and two side pieces from the edges of both rectangles.
 * The helpers find edges, compare corners, and turn four points into bounds, dropping any piece
 * thinner than the same tolerance that IsEmpty uses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
internal static class RectangleSubtractor
{
	internal static RectangleF[] Subtract(RectangleF source, RectangleF hole)
	{
		// Null means nothing was subtracted, unlike the empty array returned when the hole covers
		// the source.
		if (IsEmpty(source) || IsEmpty(hole))
		{
			return null;
		}
		if (!source.IntersectsWith(hole))
		{
			return null;
		}
		if (hole.Contains(source))
		{
			return new RectangleF[0];
		}
		if (source.Contains(hole))
		{
			return SubtractContained(source, hole);
		}
		// For source (0,0,10,10) and hole (5,-5,10,10), the hole is clipped to (5,0,5,5) before
		// splitting.
		return SubtractContained(source, RectangleF.Intersect(source, hole));
	}
	private static bool IsEmpty(RectangleF rect)
	{
		// Width or height below 0.0001 counts as empty, which also covers the negative heights
		// GetBounds can produce.
		return rect.Height < 0.0001f || rect.Width < 0.0001f;
	}
	private static RectangleF[] SubtractContained(RectangleF outer, RectangleF inner)
	{
		List<RectangleF> pieces = new List<RectangleF>();
		IList<DCe> innerEdges = GetEdges(inner);
		List<PointF> topCuts, bottomCuts;
		DCe innerTop, innerBottom, outerTop;
		int i;
		IList<DCe> outerEdges = GetEdges(outer);
		innerTop = FindTopEdge(innerEdges);
		innerBottom = FindBottomEdge(innerEdges);
		topCuts = new List<PointF>();
		bottomCuts = new List<PointF>();
		DCe outerBottom;
		// For each outer edge not passing innerTop's n test, the first point from t is kept;
		// topCuts and bottomCuts must each end with at least two points, or the indexing below
		// throws ArgumentOutOfRangeException.
		foreach (DCe edge in outerEdges)
		{
			if (!innerTop.n(edge))
			{
				PointF[] topHits = innerTop.t(edge);
				if (topHits.Length != 0)
				{
					topCuts.Add(topHits[0]);
				}
			}
			if (!innerBottom.n(edge))
			{
				PointF[] bottomHits = innerBottom.t(edge);
				if (bottomHits.Length != 0)
				{
					bottomCuts.Add(bottomHits[0]);
				}
			}
		}
		outerTop = FindTopEdge(outerEdges);
		{
			outerBottom = FindBottomEdge(outerEdges);
			// The top piece is skipped when either end of the outer top edge is a corner of the
			// inner rectangle.
			if (!IsCorner(inner, outerTop.m()) && !IsCorner(inner, outerTop.O()))
			{
				RectangleF topPiece = GetBounds(topCuts[0], topCuts[1], outerTop.m(), outerTop.O());
				if (!IsEmpty(topPiece))
				{
					pieces.Add(topPiece);
				}
			}
			if (!IsCorner(inner, outerBottom.m()) && !IsCorner(inner, outerBottom.O()))
			{
				RectangleF bottomPiece = GetBounds(bottomCuts[0], bottomCuts[1], outerBottom.m(), outerTop.O());
				if (!IsEmpty(bottomPiece))
				{
					pieces.Add(bottomPiece);
				}
			}
			{
				// Each side piece spans from a top cut and a bottom cut to whichever inner-edge
				// end lies nearest each cut.
				RectangleF firstSidePiece = GetBounds(topCuts[0], bottomCuts[0], GetNearest(topCuts[0], innerTop.m(), innerTop.O()), GetNearest(bottomCuts[0], innerBottom.m(), innerBottom.O()));
				if (!IsEmpty(firstSidePiece))
				{
					pieces.Add(firstSidePiece);
				}
				{
					RectangleF secondSidePiece = GetBounds(topCuts[1], bottomCuts[1], GetNearest(topCuts[1], innerTop.m(), innerTop.O()), GetNearest(bottomCuts[1], innerBottom.m(), innerBottom.O()));
					if (!IsEmpty(secondSidePiece))
					{
						pieces.Add(secondSidePiece);
					}
					{
						RectangleF[] result = new RectangleF[pieces.Count];
						for (i = 0; i < pieces.Count; i++)
						{
							result[i] = pieces[i];
						}
						return result;
					}
				}
			}
		}
	}
	private static DCe FindTopEdge(IList<DCe> edges)
	{
		// The search starts from the first edge even if b is false for it; only edges passing b
		// can replace it, the one with the smaller m().Y winning.
		DCe found = edges[0];
		foreach (DCe edge in edges)
		{
			if (edge.b())
			{
				if (edge.m().Y < found.m().Y)
				{
					found = edge;
				}
			}
		}
		return found;
	}
	private static DCe FindBottomEdge(IList<DCe> edges)
	{
		DCe found = edges[0];
		foreach (DCe edge in edges)
		{
			if (edge.b())
			{
				if (edge.m().Y > found.m().Y)
				{
					found = edge;
				}
			}
		}
		return found;
	}
	private static bool IsCorner(RectangleF rect, PointF point)
	{
		foreach (PointF corner in GetCorners(rect))
		{
			// Exact PointF equality, with no tolerance.
			if (corner == point)
			{
				return true;
			}
		}
		return false;
	}
	private static PointF GetNearest(PointF point, PointF first, PointF second)
	{
		// Euclidean distance; on a tie the second point is returned.
		double firstDistance = Math.Sqrt(Math.Pow((double)(point.X - first.X), 2d) + Math.Pow((double)(point.Y - first.Y), 2d));
		double secondDistance = Math.Sqrt(Math.Pow((double)(point.X - second.X), 2d) + Math.Pow((double)(point.Y - second.Y), 2d));
		if (firstDistance < secondDistance)
		{
			return first;
		}
		return second;
	}
	private static RectangleF GetBounds(PointF first, PointF second, PointF third, PointF fourth)
	{
		PointF[] points = new PointF[]
		{
			first,
			second,
			third,
			fourth
		};
		PointF leftmost = FindLeftmost(points);
		PointF rightmost = FindRightmost(points);
		// Width and height come from the leftmost and rightmost points alone, so the height is
		// negative when the rightmost point lies above the leftmost.
		float width = rightmost.X - leftmost.X;
		float height = rightmost.Y - leftmost.Y;
		return new RectangleF(leftmost.X, leftmost.Y, width, height);
	}
	private static PointF FindLeftmost(PointF[] points)
	{
		PointF found = points[0];
		foreach (PointF point in points)
		{
			// When YJ.R holds for the two X values, the point with the smaller Y wins.
			if (found.X > point.X || (YJ.R(found.X, point.X) && found.Y > point.Y))
			{
				found = point;
			}
		}
		return found;
	}
	private static PointF FindRightmost(PointF[] points)
	{
		PointF found = points[0];
		foreach (PointF point in points)
		{
			if (found.X < point.X || (YJ.R(found.X, point.X) && found.Y < point.Y))
			{
				found = point;
			}
		}
		return found;
	}
	private static IList<PointF> GetCorners(RectangleF rect)
	{
		return new List<PointF>(Ny.M(rect));
	}
	private static IList<DCe> GetEdges(RectangleF rect)
	{
		IList<PointF> corners = GetCorners(rect);
		// Four edges join consecutive corners, and the last one closes back to the first corner.
		return new List<DCe>()
		{
			new DCe(corners[0], corners[1]),
			new DCe(corners[1], corners[2]),
			new DCe(corners[2], corners[3]),
			new DCe(corners[3], corners[0])
		};
	}
}
