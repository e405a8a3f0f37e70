/*
 * Accumulates the bounding box of points after mapping them through the image's transform matrix,
 * widening each point by a margin on every side.
 */
using System;
using System.Drawing;

internal sealed class PointBounds
{
    private readonly ImageStream image;
    /// <summary>
    /// Starting at the float extremes lets the first point set all four edges. With no points,
    /// GetBounds returns negative width and height.
    /// </summary>
    private float left = 3.4028235E+38f;
    private float top = 3.4028235E+38f;
    private float right = -3.4028235E+38f;
    private float bottom = -3.4028235E+38f;

    internal PointBounds(ImageStream image)
    {
        this.image = image;
    }

    internal void Include(PointF point, float margin)
    {
        PointF[] points = new PointF[] { point };
        image.bpcm().bsgt().TransformPoints(points);
        Expand(points[0], margin);
    }

    /// <summary>
    /// TransformPoints works in place, so the caller's array ends up holding transformed
    /// coordinates.
    /// </summary>
    internal void IncludePoints(PointF[] points, float margin)
    {
        image.bpcm().bsgt().TransformPoints(points);
        for (int i = 0; i < points.Length; i++)
        {
            Expand(points[i], margin);
        }
    }

    internal void IncludePointGroups(PointF[][] groups, float margin)
    {
        for (int i = 0; i < groups.Length; i++)
        {
            IncludePoints(groups[i], margin);
        }
    }

    /// <summary>
    /// Uses the points exactly as given, with no transform.
    /// </summary>
    internal void ExpandForPoints(PointF[] points, float margin)
    {
        for (int i = 0; i < points.Length; i++)
        {
            Expand(points[i], margin);
        }
    }

    /// <summary>
    /// Point (10, 20) with margin 2 stretches the box to cover 8..12 in X and 18..22 in Y.
    /// </summary>
    private void Expand(PointF point, float margin)
    {
        left = Math.Min(left, point.X - margin);
        top = Math.Min(top, point.Y - margin);
        right = Math.Max(right, point.X + margin);
        bottom = Math.Max(bottom, point.Y + margin);
    }

    internal RectangleF GetBounds()
    {
        return RectangleF.FromLTRB(left, top, right, bottom);
    }
}
