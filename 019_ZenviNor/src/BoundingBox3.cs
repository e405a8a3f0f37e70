/// <summary>
/// Wraps a FloatRect2 and exposes its edges as minimum and maximum coordinates, with Left and Top
/// as the minimums and Right and Bottom as the maximums. The Include overloads only widen the box
/// and never shrink it. Contains and Overlaps both test a point against the box: Contains compares
/// through NumericComparer, Overlaps with plain inclusive comparisons.
/// </summary>
internal struct BoundingBox3
{
    private FloatRect2 rect;

    public float MinX()
    {
        return rect.Left;
    }

    public void MinX(float value)
    {
        rect.Left = value;
    }

    public float MinY()
    {
        return rect.Top;
    }

    public void MinY(float value)
    {
        rect.Top = value;
    }

    public float MaxX()
    {
        return rect.Right;
    }

    public void MaxX(float value)
    {
        rect.Right = value;
    }

    public float MaxY()
    {
        return rect.Bottom;
    }

    public void MaxY(float value)
    {
        rect.Bottom = value;
    }

    public float Width()
    {
        return rect.Width();
    }

    public float Height()
    {
        return rect.Height();
    }

    public FloatRect2 Source()
    {
        return rect;
    }

    /// <summary>
    /// Each box's minimum is paired with the other box's maximum on both axes, so the four
    /// NumericComparer checks look at how the two ranges relate rather than whether matching
    /// corners are identical.
    /// </summary>
    public static bool AreEqual(BoundingBox3 first, BoundingBox3 second)
    {
        return NumericComparer.IsAboveWithinUlps(first.MinX(), second.MaxX()) && NumericComparer.IsAboveWithinUlps(second.MinX(), first.MaxX()) && NumericComparer.IsAboveWithinUlps(first.MinY(), second.MaxY()) && NumericComparer.IsAboveWithinUlps(second.MinY(), first.MaxY());
    }

    /// <summary>
    /// Each edge moves on its own. For a box 0, 0, 10, 10 and input -5, 2, 8, 20 the result is -5,
    /// 0, 10, 20, because only minX and maxY lie outside.
    /// </summary>
    public void Include(float minX, float minY, float maxX, float maxY)
    {
        if (minX < this.MinX())
        {
            this.MinX(minX);
        }
        if (minY < this.MinY())
        {
            this.MinY(minY);
        }
        if (maxX > this.MaxX())
        {
            this.MaxX(maxX);
        }
        if (maxY > this.MaxY())
        {
            this.MaxY(maxY);
        }
    }

    public void Include(BoundingBox3 other)
    {
        this.Include(other.MinX(), other.MinY(), other.MaxX(), other.MaxY());
    }

    public void Include(Vector22 point)
    {
        if (point.X < this.MinX())
        {
            this.MinX(point.X);
        }
        if (point.Y < this.MinY())
        {
            this.MinY(point.Y);
        }
        if (point.X > this.MaxX())
        {
            this.MaxX(point.X);
        }

        if (point.Y > this.MaxY())
        {
            this.MaxY(point.Y);
        }
    }

    public void Include(DoublePoint2 size)
    {
        this.Include(size.ToFloatPoint());
    }

    /// <summary>
    /// Unlike Overlaps, every bound check goes through NumericComparer, so a point exactly on an
    /// edge counts or not depending on that comparer. The Y test runs only once both X checks pass.
    /// </summary>
    public bool Contains(Vector22 point)
    {
        if (NumericComparer.IsAboveWithinUlps(this.MinX(), point.X) && NumericComparer.IsAboveWithinUlps(point.X, this.MaxX()))
            return NumericComparer.IsAboveWithinUlps(this.MinY(), point.Y) && NumericComparer.IsAboveWithinUlps(point.Y, this.MaxY());
        return false;
    }

    /// <summary>
    /// Plain comparison with inclusive edges: a point lying exactly on MaxX or MaxY still overlaps.
    /// </summary>
    public bool Overlaps(Vector22 point)
    {
        if (this.MinX() <= point.X && this.MinY() <= point.Y && (this.MaxX() >= point.X && this.MaxY() >= point.Y))
            return true;
        return false;
    }

    public void Fill(Vector22[] points, int count)
    {
        this.rect.SetFromPointArray(points, count);
    }

    public void SetAll(float left, float top, float right, float bottom)
    {
        this.rect.SetBounds(left, top, right, bottom);
    }
}
