/// <summary>
/// Holds the six float coefficients of a 2D affine transform: two scales, two skews and two
/// translations, each with its own get and set pair. IsIdentity compares the values against exact
/// constants. Equals and GetHashCode both use all six fields, so matrices that are equal also hash
/// alike. ToString and ToTuple pass the values in one fixed order: scaleX, skewY, skewX, scaleY,
/// translateX, translateY.
/// </summary>
internal sealed class AffineMatrix2
	: RecordBase7
{
    private float scaleX;

    private float skewY;

    private float skewX;

    private float scaleY;

    private float translateX;

    private float translateY;

    internal float GetScaleX()
    {
        return this.scaleX;
    }

    internal void SetScaleX(float value)
    {
        this.scaleX = value;
    }

    internal float GetSkewY()
    {
        return this.skewY;
    }

    internal void SetSkewY(float value)
    {
        this.skewY = value;
    }

    internal float GetSkewX()
    {
        return this.skewX;
    }

    internal void SetSkewX(float value)
    {
        this.skewX = value;
    }

    internal float GetScaleY()
    {
        return this.scaleY;
    }

    internal void SetScaleY(float value)
    {
        this.scaleY = value;
    }

    internal float GetTranslateX()
    {
        return this.translateX;
    }

    internal void SetTranslateX(float value)
    {
        this.translateX = value;
    }

    internal float GetTranslateY()
    {
        return this.translateY;
    }

    internal void SetTranslateY(float value)
    {
        this.translateY = value;
    }

    /// <summary>
    /// Returns true if the matrix is the identity.
    /// </summary>
    /// <returns>
    /// True if the values describe the identity transform.
    /// </returns>
    internal bool IsIdentity()
    {
        // The comparison is exact, so a scaleX of 0.9999999f or a translateX of 1e-7f makes this
        // return false.
        return this.scaleX == 1 && this.skewX == 0 && this.skewY == 0
               && this.scaleY == 1 && this.translateX == 0 && this.translateY == 0;
    }

    #region System.Object Members

    /// <summary>
    /// Returns a string representation of the current matrix.
    /// </summary>
    public override string ToString()
    {
        // The format arguments follow the field order used by ToTuple, not the order in which
        // IsIdentity tests them.
        return string.Format(ResourceStrings2.GetString(-923734566), this.scaleX, this.skewY, this.skewX, this.scaleY, this.translateX, this.translateY);
    }

    protected bool EqualsCore(AffineMatrix2 other)
    {
        // float.Equals treats NaN as equal to NaN, unlike ==, so a matrix holding NaN still equals
        // a copy of itself.
        return this.scaleX.Equals(other.scaleX) && this.skewY.Equals(other.skewY) && this.skewX.Equals(other.skewX) && this.scaleY.Equals(other.scaleY) && this.translateX.Equals(other.translateX) && this.translateY.Equals(other.translateY);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        // This compares references, a shortcut for the same instance.
        if (this == obj) return true;
        // An exact runtime type match is required, so an object of any other type is never equal.
        if (obj.GetType() != this.GetType()) return false;
        return this.EqualsCore((AffineMatrix2)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing; each field
            // is folded in the same order that EqualsCore compares them.
            int hash = this.scaleX.GetHashCode();
            hash = (hash * 397) ^ this.skewY.GetHashCode();
            hash = (hash * 397) ^ this.skewX.GetHashCode();
            hash = (hash * 397) ^ this.scaleY.GetHashCode();
            hash = (hash * 397) ^ this.translateX.GetHashCode();
            hash = (hash * 397) ^ this.translateY.GetHashCode();
            return hash;
        }
    }

    #endregion

    /// <summary>
    /// Creates an AffineMatrix8 with the same values.
    /// </summary>
    public AffineMatrix8 ToTuple()
    {
        // The constructor arguments are passed in the same order as the ToString arguments.
        return new AffineMatrix8(this.scaleX, this.skewY, this.skewX, this.scaleY, this.translateX, this.translateY);
    }
}
