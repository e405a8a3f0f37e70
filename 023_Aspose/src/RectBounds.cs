/// <summary>
/// Holds a BoundingBox and edits it one edge at a time, with width and height taken from the box.
/// The Include methods only move edges outward: left and top take the smaller value, right and
/// bottom the larger. For example, a box (0, 0, 10, 10) that includes point (15, -2) becomes (0,
/// -2, 15, 10); IncludeRect and IncludeSource both go through IncludeBounds. AreEqual compares each
/// rectangle's left with the other's right and each top with the other's bottom through
/// FloatComparisons.IsLessSixteenUlps. That is the pattern of an overlap test on both axes, not a
/// check that matching edges are equal. MatchesPoint applies the same comparison to a point, while
/// ContainsPoint uses exact inclusive comparisons, so points on an edge count as inside.
/// TransformPoints rebuilds the box from the first count points, and SetBounds replaces all four
/// edges. Being a struct, a copy edited through these methods leaves the original unchanged.
/// </summary>
internal struct RectBounds
{
    private BoundingBox rect;

    public float GetLeft()
    {
        return this.rect.Left;
    }

    public void SetLeft(float value)
    {
        this.rect.Left = value;
    }

    public float GetTop()
    {
        return this.rect.Top;
    }

    public void SetTop(float value)
    {
        this.rect.Top = value;
    }

    public float GetRight()
    {
        return this.rect.Right;
    }

    public void SetRight(float value)
    {
        this.rect.Right = value;
    }

    public float GetBottom()
    {
        return this.rect.Bottom;
    }

    public void SetBottom(float value)
    {
        this.rect.Bottom = value;
    }

    public float GetWidth()
    {
        return this.rect.GetWidth();
    }

    public float GetHeight()
    {
        return this.rect.GetHeight();
    }

    public BoundingBox GetRect()
    {
        return this.rect;
    }

    public static bool AreEqual(RectBounds first, RectBounds second)
    {
        return FloatComparisons.IsLessSixteenUlps(first.GetLeft(), second.GetRight()) && FloatComparisons.IsLessSixteenUlps(second.GetLeft(), first.GetRight()) && FloatComparisons.IsLessSixteenUlps(first.GetTop(), second.GetBottom()) && FloatComparisons.IsLessSixteenUlps(second.GetTop(), first.GetBottom());
    }

    public void IncludeBounds(float left, float top, float right, float bottom)
    {
        if (left < this.GetLeft())
        {
            this.SetLeft(left);
        }
        if (top < this.GetTop())
        {
            this.SetTop(top);
        }
        if (right > this.GetRight())
        {
            this.SetRight(right);
        }
        if (bottom > this.GetBottom())
        {
            this.SetBottom(bottom);
        }
    }

    public void IncludeRect(RectBounds rect)
    {
        this.IncludeBounds(rect.GetLeft(), rect.GetTop(), rect.GetRight(), rect.GetBottom());
    }

    public void IncludePoint(PointValue point)
    {
        if (point.X < this.GetLeft())
        {
            this.SetLeft(point.X);
        }
        if (point.Y < this.GetTop())
        {
            this.SetTop(point.Y);
        }
        if (point.X > this.GetRight())
        {
            this.SetRight(point.X);
        }
        if (point.Y > this.GetBottom())
        {
            this.SetBottom(point.Y);
        }
    }

    public void IncludeSource(BoundsSource source)
    {
        this.IncludeRect(source.GetBounds());
    }

    public bool MatchesPoint(PointValue point)
    {
        return FloatComparisons.IsLessSixteenUlps(this.GetLeft(), point.X) && FloatComparisons.IsLessSixteenUlps(point.X, this.GetRight()) && FloatComparisons.IsLessSixteenUlps(this.GetTop(), point.Y) && FloatComparisons.IsLessSixteenUlps(point.Y, this.GetBottom());
    }

    public bool ContainsPoint(PointValue point)
    {
        return this.GetLeft() <= point.X && this.GetTop() <= point.Y && this.GetRight() >= point.X && this.GetBottom() >= point.Y;
    }

    public void TransformPoints(PointValue[] points, int count)
    {
        this.rect.CalculateFrom(points, count);
    }

    public void SetBounds(float left, float top, float right, float bottom)
    {
        this.rect.Set(left, top, right, bottom);
    }
}
