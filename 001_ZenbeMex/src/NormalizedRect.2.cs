/// <summary>
/// An immutable rectangle given by four float edges. Equals accepts another rect of the same type
/// when each edge passes FloatComparer.ztq with a tolerance of 0.1.
/// </summary>
internal sealed class NormalizedRect
{
    private readonly float left;
    private readonly float top;
    private readonly float right;
    private readonly float bottom;

    internal NormalizedRect(float left, float top, float right, float bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }

    /// <summary>
    /// A shared rect spanning 0 to 1 on both axes.
    /// </summary>
    internal static readonly NormalizedRect UnitRect = new NormalizedRect(0f, 0f, 1f, 1f);

    internal float GetLeft()
    {
        return left;
    }

    internal float GetTop()
    {
        return top;
    }

    internal float GetRight()
    {
        return right;
    }

    internal float GetBottom()
    {
        return bottom;
    }

    /// <summary>
    /// Equality is tolerant, so the hash is one constant for all rects to stay consistent with it.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // No == operator is declared here, so this compares references.
        if (this == obj)
        {
            return true;
        }
        // The class is sealed, so this rejects only objects of other types.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return EqualsWithTolerance((NormalizedRect)obj);
    }

    public override int GetHashCode()
    {
        return 0;
    }

    protected bool EqualsWithTolerance(NormalizedRect other)
    {
        // Each of the four edges must pass ztq with 0.1, and one failing edge makes the rects
        // unequal.
        return FloatComparer.ztq(GetLeft(), other.GetLeft(), 0.1) && FloatComparer.ztq(GetTop(), other.GetTop(), 0.1) && FloatComparer.ztq(GetRight(), other.GetRight(), 0.1) && FloatComparer.ztq(GetBottom(), other.GetBottom(), 0.1);
    }
}
