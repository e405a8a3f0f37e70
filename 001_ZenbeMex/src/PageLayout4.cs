/*
 * Holds a page rectangle together with a tile count and a spacing. The full constructor checks for
 * a positive width, height and tile count and a non-negative spacing, and throws
 * ArgumentOutOfRangeException otherwise. The parameterless constructor and the setters do no
 * checking. Equality compares left, top, tile count and spacing, and the operators handle null on
 * either side.
 */
using System;

internal sealed class PageLayout4
{
    private Rectangle2 bounds;
    private int tileCount;
    private float spacing;

    /// <summary>
    /// Leaves every field at its default value, with no validation.
    /// </summary>
    internal PageLayout4()
    {
    }

    internal PageLayout4(int left, int top, int width, int height, int tileCount, float spacing)
    {
        if (width <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076549126), StringTable2.Lookup(-2076531926));
        }
        if (height <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076549129), StringTable2.Lookup(-2076531926));
        }
        if (tileCount <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076549140), StringTable2.Lookup(-2076531926));
        }
        // Zero spacing is accepted. A NaN spacing also passes this check, since NaN < 0 is false.
        if (spacing < 0f)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076549607), StringTable2.Lookup(-2076549610));
        }
        bounds = new Rectangle2(left, top, width, height);
        this.tileCount = tileCount;
        this.spacing = spacing;
    }

    public Rectangle2 GetBounds()
    {
        return bounds;
    }

    public int GetLeft()
    {
        return bounds.GetX();
    }

    /// <summary>
    /// Only the position changes; width and height keep the values the bounds already had.
    /// </summary>
    internal void SetLeft(int value)
    {
        bounds.SetX(value);
    }

    public int GetTop()
    {
        return bounds.GetY();
    }

    internal void SetTop(int value)
    {
        bounds.SetY(value);
    }

    public int GetTileCount()
    {
        return tileCount;
    }

    internal void SetTileCount(int value)
    {
        tileCount = value;
    }

    public float GetSpacing()
    {
        return spacing;
    }

    internal void SetSpacing(float value)
    {
        spacing = value;
    }

    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2076549600), GetBounds(), tileCount, spacing);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (GetType() == obj.GetType())
        {
            PageLayout4 other = (PageLayout4)obj;
            // Spacing is compared with exact float equality, so values that differ by rounding are
            // unequal.
            return GetLeft() == other.GetLeft() && GetTop() == other.GetTop() && GetTileCount() == other.GetTileCount() && GetSpacing() == other.GetSpacing();
        }
        return false;
    }

    public override int GetHashCode()
    {
        return GetBounds().GetHashCode() ^ tileCount ^ spacing.GetHashCode();
    }

    public static bool operator ==(PageLayout4 left, PageLayout4 right)
    {
        // The casts to object make these null checks reference comparisons instead of recursive
        // calls to this operator.
        if ((object)left == null && (object)right == null)
        {
            return true;
        }
        if ((object)left == null || (object)right == null)
        {
            return false;
        }
        return left.Equals(right);
    }

    public static bool operator !=(PageLayout4 left, PageLayout4 right)
    {
        // Defined through == so the two operators cannot disagree.
        return !(left == right);
    }
}
