/*
 * Places a symbol at the end of a point run by calling ayog, ayoi, ayof and ayog, in that
 * sequence, on the first transform only. Width and height are unused.
 */
using System;
using System.Collections.Generic;

internal sealed class ArrowRenderer : SymbolBuilderBase
{
    protected override void RenderGeometry(Offset2D[] points, float baseX, float baseY, List<Transform2> transforms,
        float width, float height, float angle, bool computeAngle, float scale)
    {
        Transform2 transform = transforms[0];
        Offset2D last = points[points.Length - 1];
        Offset2D previous = points[points.Length - 2];
        // The angle comes from the last segment in degrees, so previous (0,0) and last (3,3) give
        // 45; this needs at least two points.
        if (computeAngle)
        {
            float dx = last.GetX() - previous.GetX();
            angle = (float)(Math.Atan2(last.GetY() - previous.GetY(), dx) * 180.0 / Math.PI);
        }

        transform.ayog(last.GetX(), last.GetY());
        transform.ayoi(angle);
        transform.ayof(scale, scale);
        transform.ayog(baseX, baseY);
    }

    protected override string ReferenceKey()
    {
        return ResourceStrings2.GetString(-922767669);
    }
}
