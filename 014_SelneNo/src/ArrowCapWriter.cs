/*
 * Configures the first matrix in the list from the path's last point, the scales, an angle and the
 * anchor, optionally aiming the angle along the final segment.
 */
#nullable disable warnings
#pragma warning disable
using System;
using System.Drawing;
using System.Collections.Generic;

sealed class ArrowCapWriter : ShapeRenderer2
{
    protected override void DrawPathSegments(PointF[] points, float anchorX, float anchorY, List<TransformMatrix> matrices, float unused1, float unused2, float angle, bool followPath, float scaleX, float scaleY)
    {
        PointF last, previous;
        float deltaX;
        TransformMatrix matrix = matrices[0];
        last = points[points.Length - 1];
        // Needs at least two points; fewer makes these index lookups throw.
        previous = points[points.Length - 2];

        if (followPath)
        {
            deltaX = last.X - previous.X;
            // Previous (0,0) and last (1,1) give atan2(1,1), or 45 degrees, which replaces the
            // passed angle.
            angle = (float)(Math.Atan2(last.Y - previous.Y, deltaX) * 180.0 / Math.PI);
        }

        matrix.bonq(last.X, last.Y);
        matrix.bonp(scaleX, scaleY);
        matrix.bons(angle);
        matrix.bonq(anchorX, anchorY);
    }

    protected override string __n409dfededf9e12e679365000()
    {
        return StringDecoder.DecodeString(312813690);
    }
}
