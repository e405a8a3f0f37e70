/*
 * Puts the first transform in the list at the end of a polyline. It translates to the last point,
 * scales, rotates by the angle and then translates by the offset, in that order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ArcPathEmitter : PathRenderer3
{
    protected override void RenderPolyline(PointF[] points, float offsetX, float offsetY, List<Transform2D> transforms, float width, float length, float angle, bool autoRotate, float scaleX, float scaleY)
    {
        Transform2D transform = transforms[0];
        // Needs at least two points; with fewer, the index below throws IndexOutOfRangeException.
        PointF last = points[points.Length - 1];
        PointF previous = points[points.Length - 2];
        // With autoRotate, the given angle is replaced by the direction of the final segment in
        // degrees; e.g. previous (0,0) and last (1,1) give 45.
        if (autoRotate)
        {
            float deltaX = last.X - previous.X;
            angle = (float)(Math.Atan2(last.Y - previous.Y, deltaX) * 180d / Math.PI);
        }
        transform.Translate(last.X, last.Y);
        transform.Scale(scaleX, scaleY);
        transform.Rotate(angle);
        transform.Translate(offsetX, offsetY);
    }

    protected override string GetPropertyKey()
    {
        return StringTable.GetString(1522560065);
    }
}
