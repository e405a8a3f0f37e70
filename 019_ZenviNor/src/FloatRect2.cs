/*
 * Axis-aligned float rectangle stored as four edges, where a non-empty rectangle has Left < Right
 * and Top < Bottom. It builds bounds from point sets and converts to IntRect by rounding or by
 * floor and ceiling. It also converts back from IntRect, and combines rectangles by union and
 * intersection. Any rectangle with Left >= Right or Top >= Bottom counts as empty, and Union
 * treats such rectangles as absent rather than as a point.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Rectangle with single precision edges.
/// </summary>
internal struct FloatRect2
{
    /// <summary>
    /// Default value with all edges zero, which IsEmpty reports as empty.
    /// </summary>
    public static readonly FloatRect2 Empty;

    public float Left;
    public float Top;
    public float Right;
    public float Bottom;

    public FloatRect2(float left, float top, float right, float bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    public float CenterX()
    {
        return (Left + Right) / 2f;
    }

    public float CenterY()
    {
        return (Top + Bottom) / 2f;
    }

    public float Width()
    {
        return Right - Left;
    }

    public float Height()
    {
        return Bottom - Top;
    }

    public bool IsEmpty()
    {
        return Left >= Right || Top >= Bottom;
    }

    public void Reset()
    {
        Left = 0f;
        Top = 0f;
        Right = 0f;
        Bottom = 0f;
    }

    /// <summary>
    /// Fits the bounds to all points. An empty list yields a zero rectangle and true; any infinite
    /// or NaN coordinate zeroes the bounds and returns false.
    /// </summary>
    public bool SetFromPoints(List<Vector22> points)
    {
        bool valid = true;
        if (points.Count <= 0)
        {
            Left = 0f;
            Top = 0f;
            Right = 0f;
            Bottom = 0f;
            return valid;
        }

        float minX = points[0].X;
        float maxX = minX;
        float minY = points[0].Y;
        float maxY = minY;

        // stays zero unless a coordinate is not finite
        float check = 0f;
        // Zero times a finite value stays zero (possibly -0, which still equals 0f), but zero
        // times infinity or NaN gives NaN, which persists through every later product and fails
        // the equality test below.
        check *= minX;
        check *= minY;
        for (int i = 1; i < points.Count; i++)
        {
            float x = points[i].X;
            float y = points[i].Y;
            check *= x;
            check *= y;
            if (x < minX)
                minX = x;
            if (x > maxX)
                maxX = x;
            if (y < minY)
                minY = y;
            if (y > maxY)
                maxY = y;
        }

        if (check != 0f)
        {
            minX = 0f;
            minY = 0f;
            maxX = 0f;
            maxY = 0f;
            valid = false;
        }

        SetBounds(minX, minY, maxX, maxY);
        return valid;
    }

    /// <summary>
    /// Same as SetFromPoints but over the first count entries of the array, so count must not
    /// exceed points.Length.
    /// </summary>
    public bool SetFromPointArray(Vector22[] points, int count)
    {
        bool valid = true;
        if (count <= 0)
        {
            Reset();
            return true;
        }

        float minX = points[0].X;
        float maxX = minX;
        float minY = points[0].Y;
        float maxY = minY;

        // stays zero unless a coordinate is not finite
        float check = 0f;
        check *= minX;
        check *= minY;
        for (int i = 1; i < count; i++)
        {
            float x = points[i].X;
            float y = points[i].Y;
            check *= x;
            check *= y;
            if (x < minX)
                minX = x;
            if (x > maxX)
                maxX = x;
            if (y < minY)
                minY = y;
            if (y > maxY)
                maxY = y;
        }

        if (check != 0f)
        {
            minX = 0f;
            minY = 0f;
            maxX = 0f;
            maxY = 0f;
            valid = false;
        }

        SetBounds(minX, minY, maxX, maxY);
        return valid;
    }

    public void ToRounded(ref IntRect rect)
    {
        rect.SetBounds(MathUtil2.RoundToInt(Left), MathUtil2.RoundToInt(Top), MathUtil2.RoundToInt(Right), MathUtil2.RoundToInt(Bottom));
    }

    /// <summary>
    /// Smallest integer rectangle covering this one: (0.4, 1.6, 2.1, 3.0) becomes (0, 1, 3, 3).
    /// </summary>
    public void ToOuterRectangle(ref IntRect rect)
    {
        rect.SetBounds((int)Math.Floor((double)Left), (int)Math.Floor((double)Top), (int)Math.Ceiling((double)Right), (int)Math.Ceiling((double)Bottom));
    }

    public void SetFromRect(IntRect rect)
    {
        Left = rect.Left;
        Top = rect.Top;
        Right = rect.Right;
        Bottom = rect.Bottom;
    }

    public void SetBounds(float left, float top, float right, float bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    /// <summary>
    /// Positive dx and dy move every edge inward, so (0, 0, 10, 10) with dx = 2, dy = 1 becomes (2,
    /// 1, 8, 9); negative values grow it, which is what Deflate does.
    /// </summary>
    public void Inflate(float dx, float dy)
    {
        Left += dx;
        Top += dy;
        Right -= dx;
        Bottom -= dy;
    }

    public void Deflate(float dx, float dy)
    {
        Inflate(-dx, -dy);
    }

    /// <summary>
    /// An empty argument is ignored, and an empty receiver is replaced outright, so its zero edges
    /// do not pull the union toward the origin.
    /// </summary>
    public void Union(float left, float top, float right, float bottom)
    {
        if (left >= right || top >= bottom)
            return;

        if (Left >= Right || Top >= Bottom)
        {
            SetBounds(left, top, right, bottom);
            return;
        }

        if (left < Left)
            Left = left;
        if (top < Top)
            Top = top;
        if (right > Right)
            Right = right;
        if (bottom > Bottom)
            Bottom = bottom;
    }

    /// <summary>
    /// Without overlap, including rectangles that only touch along an edge, this returns false and
    /// leaves this rectangle unchanged.
    /// </summary>
    public bool TryIntersect(FloatRect2 other)
    {
        float left = Math.Max(Left, other.Left);
        float right = Math.Min(Right, other.Right);
        float top = Math.Max(Top, other.Top);
        float bottom = Math.Min(Bottom, other.Bottom);
        if (!(left < right) || !(top < bottom))
            return false;

        SetBounds(left, top, right, bottom);
        return true;
    }

    public void Normalize()
    {
        if (Left > Right)
            MathUtil2.Swap(ref Left, ref Right);
        if (Top > Bottom)
            MathUtil2.Swap(ref Top, ref Bottom);
    }

    /// <summary>
    /// The array needs at least four elements; the order is top-left, top-right, bottom-right,
    /// bottom-left.
    /// </summary>
    public void GetCorners(Vector22[] corners)
    {
        corners[0].Set(Left, Top);
        corners[1].Set(Right, Top);
        corners[2].Set(Right, Bottom);
        corners[3].Set(Left, Bottom);
    }

    /// <summary>
    /// Containment is strict: other must lie inside without touching any edge, so a rectangle does
    /// not contain itself.
    /// </summary>
    internal bool Contains(FloatRect2 other)
    {
        return other.Left > Left
            && other.Right < Right
            && other.Top > Top
            && other.Bottom < Bottom;
    }
}
