/*
 * Adds a GridBox to the base style and includes it in equality and hashing. Equals needs the exact
 * runtime type, a passing base IsSameAs check and an equal GridBox, and two null boxes count as
 * equal.
 */
using System;

internal sealed class UsfHolder : StyleBase2
{
    // Fields
    private GridBox gridBox;

    // Methods
    internal GridBox GetUsf()
    {
        return this.gridBox;
    }

    internal void SetUsf(GridBox value)
    {
        this.gridBox = value;
    }

    protected bool IsUsfEqual(UsfHolder other)
    {
        if (!IsSameAs(other))
            return false;

        return object.Equals(this.gridBox, other.gridBox);
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (this == obj)
            return true;
        if (obj.GetType() != this.GetType())
            return false;

        return this.IsUsfEqual((UsfHolder)obj);
    }
    public override int GetHashCode()
    {
        unchecked
        {
            int result = base.GetHashCode();

            // A null box contributes 0 to the hash.
            result = (result * 397) ^ (this.gridBox != null ? this.gridBox.GetHashCode() : 0);

            return result;
        }
    }
}
