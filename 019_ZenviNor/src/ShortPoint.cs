/// <summary>
/// Point simple structure
/// </summary>
internal sealed class ShortPoint
    : ShallowCloneable
{
    private short x;
    private short y;

    /// <summary>
    /// X value for Point
    /// </summary>
    internal short GetX()
    {
        return x;
    }

    /// <summary>
    /// Sets value for X value for Point
    /// </summary>
    internal void SetX(short value)
    {
        x = value;
    }

    /// <summary>
    /// Y value for Point
    /// </summary>
    internal short GetY()
    {
        return y;
    }

    /// <summary>
    /// Sets value for Y value for Point
    /// </summary>
    internal void SetY(short value)
    {
        y = value;
    }

    /// <summary>
    /// Returns a floating point structure equal to this point
    /// </summary>
    internal Offset2D ToPointF()
    {
        return new Offset2D(x, y);
    }

    /// <summary>
    /// Returns an integer point structure equal to this point
    /// </summary>
    internal IntPoint ToPoint()
    {
        return new IntPoint(x, y);
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        var strFormatString = ResourceStrings2.GetString(-922805080);
        return string.Format(strFormatString, x, y);
    }

    /// <summary>
    /// Determines whether the specified point record is equal to the other.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    protected bool IsSamePosition(ShortPoint other)
    {
        if (x != other.x)
            return false;
        return y == other.y;
    }

    /// <summary>
    /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Exact type match is required, so a derived instance never equals a base one.
        return obj.GetType() == this.GetType() && IsSamePosition((ShortPoint) obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // Unchecked lets the multiply wrap instead of throwing under checked builds.
            return (x.GetHashCode() * 397) ^ y.GetHashCode();
        }
    }
}
