/*
 * Splits strings on delimiters, dropping empty pieces, and computes axis-aligned bounding
 * rectangles of point sets. TransformBounds maps a rectangle's four corners through a matrix and
 * merges them into a bounds passed by reference. Repeated calls therefore grow one rectangle to
 * cover many transformed shapes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GeometryUtil
{
	public static string[] SplitByDelimiter(string text, string delimiter)
	{
		return SplitByAny(text, new string[1] { delimiter });
	}

	public static string[] SplitByAny(string text, string[] delimiters)
	{
		return text.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// Needs at least one point, because points[0] seeds all four extremes; an empty array throws.
	/// For example, (2,5) and (-1,3) give X=-1, Y=3, width 3 and height 2.
	/// </summary>
	public static RectangleF GetBoundingRect(PointF[] points)
	{
		float minX = points[0].X;
		float minY = points[0].Y;
		float maxX = points[0].X;
		float maxY = points[0].Y;
		for (int i = 1; i < points.Length; i++)
		{
			if (points[i].X < minX)
			{
				minX = points[i].X;
			}
			if (points[i].Y < minY)
			{
				minY = points[i].Y;
			}
			if (points[i].X > maxX)
			{
				maxX = points[i].X;
			}
			if (points[i].Y > maxY)
			{
				maxY = points[i].Y;
			}
		}
		return new RectangleF(minX, minY, Math.Abs(maxX - minX), Math.Abs(maxY - minY));
	}

	public static void TransformBounds(Matrix matrix, RectangleF rect, ref RectangleF bounds)
	{
		PointF[] corners = new PointF[4]
		{
			new PointF(rect.X, rect.Y),
			new PointF(rect.Right, rect.Y),
			new PointF(rect.Right, rect.Bottom),
			new PointF(rect.X, rect.Bottom)
		};
		// A null matrix acts as identity. Only the temporary Matrix created here is disposed; a
		// matrix supplied by the caller is left open.
		bool ownsMatrix = matrix == null;
		if (matrix == null)
		{
			matrix = new Matrix();
		}
		matrix.TransformPoints(corners);
		if (ownsMatrix)
		{
			matrix.Dispose();
		}
		// A zero width or height counts as empty bounds, so the corners replace it instead of
		// being merged. A previous bounds that is only a line is therefore discarded.
		if (0f == bounds.Width || 0f == bounds.Height)
		{
			bounds = GetBoundingRect(corners);
			return;
		}
		PointF[] allPoints = new PointF[8]
		{
			corners[0],
			corners[1],
			corners[2],
			corners[3],
			new PointF(bounds.X, bounds.Y),
			new PointF(bounds.Right, bounds.Y),
			new PointF(bounds.Right, bounds.Bottom),
			new PointF(bounds.X, bounds.Bottom)
		};
		bounds = GetBoundingRect(allPoints);
	}
}
