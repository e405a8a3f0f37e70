/// <summary>
/// Represents a rectangle given by its left, top, right and bottom edges.
/// </summary>
internal sealed class NormalizedRect
{
    private readonly float mLeft;
    private readonly float mTop;
    private readonly float mRight;
    private readonly float mBottom;

    /// <summary>
    /// Creates and initializes a new instance of the class with the specified edges.
    /// </summary>
    internal NormalizedRect(float left, float top, float right, float bottom)
    {
        mLeft = left;
        mTop = top;
        mRight = right;
        mBottom = bottom;
    }

    /// <summary>
    /// The rectangle from (0, 0) to (1, 1).
    /// </summary>
    internal static readonly NormalizedRect Unit = new NormalizedRect(0f, 0f, 1f, 1f);

    internal float GetLeft()
    {
        return mLeft;
    }

    internal float GetTop()
    {
        return mTop;
    }

    internal float GetRight()
    {
        return mRight;
    }

    internal float GetBottom()
    {
        return mBottom;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return this.NearlyEquals((NormalizedRect)obj);
    }

    public override int GetHashCode()
    {
        // Equals compares edges within a tolerance, so no hash derived from the edge values
        // can be consistent with it; all instances share one hash code.
        return 0;
    }

    protected bool NearlyEquals(NormalizedRect obj)
    {
        double eps = 0.1;
        return
            FloatCompare.AreClose(GetLeft(), obj.GetLeft(), eps) &&
            FloatCompare.AreClose(GetTop(), obj.GetTop(), eps) &&
            FloatCompare.AreClose(GetRight(), obj.GetRight(), eps) &&
            FloatCompare.AreClose(GetBottom(), obj.GetBottom(), eps);
    }
}
