/*
 * A mutable pair of integers with value equality that requires an exact runtime type match, and
 * whose clone methods copy both fields.
 */
using System.Runtime.CompilerServices;

internal sealed class IntPoint : IFlagged, IMatchable
{
    private int x;
    private int y;

    internal IntPoint(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public IntPoint Duplicate()
    {
        return (IntPoint) this.MemberwiseClone();
    }

    [SpecialName]
    public bool IsFixedSize()
    {
        return false;
    }

    public IFlagged Clone()
    {
        return (IFlagged) (IntPoint) this.MemberwiseClone();
    }

    bool IMatchable.Matches(IMatchable other)
    {
        if (other == null || this.GetType() != other.GetType())
            return false;
        return this.MatchesPair((IntPoint) other);
    }

    /// <summary>
    /// Expects a non-null argument, since Equals and IMatchable.Matches check for null and an exact
    /// type before calling it.
    /// </summary>
    public bool MatchesPair(IntPoint other)
    {
        if (this.x == other.x)
            return this.y == other.y;
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
            return false;
        return this.MatchesPair((IntPoint) obj);
    }

    public override int GetHashCode()
    {
        // XOR hash, so (3,5) and (5,3) both give 6. The hash follows the mutable fields, so
        // changing x or y while the point is a dictionary key makes it unfindable.
        return this.x ^ this.y;
    }

    internal int GetX()
    {
        return this.x;
    }

    internal void SetX(int value)
    {
        this.x = value;
    }

    internal int GetY()
    {
        return this.y;
    }

    internal void SetY(int value)
    {
        this.y = value;
    }
}
