/// <summary>
/// Holds a float rectangle as left, top, width and height, copied from a FloatRect at construction
/// and changeable through the setters. Equality and hashing both use all four fields. CreateLayer
/// builds a new FloatRect from whatever values the fields hold at that moment.
/// </summary>
internal sealed class FloatRect3 : DrawingLayerBase
{
    private float left;
    private float top;
    private float width;
    private float height;

    internal FloatRect3(FloatRect rect)
    {
        left = rect.GetX();
        top = rect.GetY();
        width = rect.GetWidth();
        height = rect.GetHeight();
    }

    internal float GetLeft()
    {
        return left;
    }

    internal void SetLeft(float value)
    {
        left = value;
    }

    internal float GetTop()
    {
        return top;
    }

    internal void SetTop(float value)
    {
        top = value;
    }

    internal float GetWidth()
    {
        return width;
    }

    internal void SetWidth(float value)
    {
        width = value;
    }

    internal float GetHeight()
    {
        return height;
    }

    internal void SetHeight(float value)
    {
        height = value;
    }

    /// <summary>
    /// The format arguments go in the order left, top, width, height.
    /// </summary>
    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923733013), left, top, width, height);
    }

    /// <summary>
    /// float.Equals treats NaN as equal to NaN, so two rectangles with NaN in the same field still
    /// compare equal, which == would not do.
    /// </summary>
    private bool IsEqualTo(FloatRect3 other)
    {
        return left.Equals(other.left)
            && top.Equals(other.top)
            && width.Equals(other.width)
            && height.Equals(other.height);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // The type is checked before the cast, so an object of another type returns false instead
        // of throwing.
        return obj is FloatRect3 && IsEqualTo((FloatRect3)obj);
    }

    /// <summary>
    /// Any setter call changes the hash, so a rectangle must not be changed while it is a key in a
    /// dictionary or set.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            // Each step multiplies by 397 and XORs in the next field; unchecked lets overflow wrap
            // around instead of throwing.
            int hash = left.GetHashCode() * 397;
            hash = (hash ^ top.GetHashCode()) * 397;
            hash = (hash ^ width.GetHashCode()) * 397;
            return hash ^ height.GetHashCode();
        }
    }

    internal override int GetKind()
    {
        return 16;
    }

    /// <summary>
    /// The four values are passed in at this point, so setters called later do not change the
    /// returned rectangle.
    /// </summary>
    public override FloatRect CreateLayer()
    {
        return new FloatRect(left, top, width, height);
    }
}
