/*
 * Builds the transform that places a label on a path by changing the first matrix in the list in
 * place: it moves to the first point, rotates, scales uniformly and shifts by the offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PathRotationEffect : LabelRenderer
{
	protected override void DrawPath(PointF[] points, float offsetX, float offsetY, List<Matrix> transforms, float width, float height, float angle, bool alignToPath, float scale)
	{
		PointF start = points[0];
		PointF end = points[1];
		Matrix transform = transforms[0];
		if (alignToPath)
		{
			float deltaX = end.X - start.X;
			// When aligning, the angle in degrees is taken from the first segment; for example,
			// (0,0) to (1,1) gives 45. Otherwise the angle passed in is kept.
			angle = (float)(Math.Atan2(end.Y - start.Y, deltaX) * 180.0 / 3.1415926535897931);
		}
		// With the default prepend order the last call acts first on points, so points are offset,
		// then scaled, then rotated, then moved to the start point.
		transform.Translate(start.X, start.Y);
		transform.Rotate(angle);
		transform.Scale(scale, scale);
		transform.Translate(offsetX, offsetY);
	}

	protected override string GetLookupKey()
	{
		return StringPool.Lookup(-187936759);
	}
}
