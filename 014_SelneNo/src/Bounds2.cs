/*
 * Stores an integer rectangle as four edges and provides emptiness, containment, equality,
 * inflate, intersect, union and offset operations. The field named right holds the smaller x and
 * left the larger x. Likewise, bottom holds the smaller y and top the larger y. The box is
 * half-open, covering right <= x < left and bottom <= y < top. Operations that end up empty reset
 * all edges to zero and return false.
 */
using System;
using Newtonsoft.Json;

/// <summary>
/// Opt-in serialization writes only the four attributed fields, under their field names. Reading
/// uses the parameterless constructor.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class Bounds2
{
    [JsonProperty]
    private int left;
    [JsonProperty]
    private int right;
    [JsonProperty]
    private int top;
    [JsonProperty]
    private int bottom;

    [JsonConstructor]
    public Bounds2()
    {
        top = 0;
        bottom = 0;
        left = 0;
        right = 0;
    }

    /// <summary>
    /// For example, (2, 3, 10, 4) gives right 2, left 12, bottom 3 and top 7, so Width is 10 and
    /// Height is 4.
    /// </summary>
    public Bounds2(int x, int y, int width, int height)
    {
        SetRight(x);
        SetBottom(y);
        SetLeft(x + width);
        SetTop(y + height);
    }

    public int GetLeft()
    {
        return left;
    }

    public void SetLeft(int value)
    {
        if (GetLeft() != value)
        {
            left = value;
        }
    }

    public int ReadLeft()
    {
        return GetLeft();
    }

    public void WriteLeft(int value)
    {
        if (ReadLeft() != value)
        {
            SetLeft(value);
        }
    }

    public int GetRight()
    {
        return right;
    }

    public void SetRight(int value)
    {
        if (GetRight() != value)
        {
            right = value;
        }
    }

    public int ReadRight()
    {
        return GetRight();
    }

    public void WriteRight(int value)
    {
        if (ReadRight() != value)
        {
            SetRight(value);
        }
    }

    public int GetTop()
    {
        return top;
    }

    public void SetTop(int value)
    {
        if (GetTop() != value)
        {
            top = value;
        }
    }

    public int ReadTop()
    {
        return GetTop();
    }

    public void WriteTop(int value)
    {
        if (ReadTop() != value)
        {
            SetTop(value);
        }
    }

    public int GetBottom()
    {
        return bottom;
    }

    public void SetBottom(int value)
    {
        if (GetBottom() != value)
        {
            bottom = value;
        }
    }

    public int ReadBottom()
    {
        return GetBottom();
    }

    public void WriteBottom(int value)
    {
        if (ReadBottom() != value)
        {
            SetBottom(value);
        }
    }

    /// <summary>
    /// A box is empty when either span is zero or negative, whatever its other span is.
    /// </summary>
    public bool IsEmpty()
    {
        if (GetRight() >= GetLeft())
        {
            return true;
        }
        return GetBottom() >= GetTop();
    }

    public long Area()
    {
        // The width is widened to long before the multiply, so the product of two int spans stays
        // within range.
        long width = GetLeft() - GetRight();
        return width * (GetTop() - GetBottom());
    }

    public int Height()
    {
        return GetTop() - GetBottom();
    }

    public int Width()
    {
        return GetLeft() - GetRight();
    }

    public static implicit operator SelneNo.Rectangle(Bounds2 bounds)
    {
        // Passes the low x, the low y, the width and the height, in that order.
        return new SelneNo.Rectangle(bounds.GetRight(), bounds.GetBottom(), bounds.Width(), bounds.Height());
    }

    public Bounds2 Clone()
    {
        Bounds2 copy = new Bounds2();
        copy.SetLeft(GetLeft());
        copy.SetRight(GetRight());
        copy.SetTop(GetTop());
        copy.SetBottom(GetBottom());
        return copy;
    }

    public void Clear()
    {
        top = 0;
        bottom = 0;
        left = 0;
        right = 0;
    }

    public bool Contains(int x, int y)
    {
        if (x < GetRight())
        {
            return false;
        }
        if (x >= GetLeft())
        {
            return false;
        }
        if (y >= GetBottom())
        {
            return y < GetTop();
        }
        return false;
    }

    /// <summary>
    /// Any box contains an empty box. Otherwise both the low corner and the high corner minus one
    /// must be inside, because the high edges are exclusive.
    /// </summary>
    public bool Contains(Bounds2 other)
    {
        if (other.IsEmpty())
        {
            return true;
        }
        if (!Contains(other.GetRight(), other.GetBottom()))
        {
            return false;
        }
        return Contains(other.GetLeft() - 1, other.GetTop() - 1);
    }

    public override bool Equals(object obj)
    {
        if (obj is Bounds2)
        {
            Bounds2 other = (Bounds2)obj;
            bool empty = IsEmpty();
            bool otherEmpty = other.IsEmpty();
            // Two empty boxes compare equal whatever their edges are. GetHashCode returns 0 for
            // every empty box to stay consistent with this.
            return empty && otherEmpty || GetRight() == other.GetRight() && GetLeft() == other.GetLeft() && GetBottom() == other.GetBottom() && GetTop() == other.GetTop();
        }
        return false;
    }

    public override int GetHashCode()
    {
        if (IsEmpty())
        {
            return 0;
        }
        unchecked
        {
            int hash = GetRight();
            hash = hash * 31 + GetLeft();
            hash = hash * 31 + GetBottom();
            hash = hash * 31 + GetTop();
            return hash;
        }
    }

    /// <summary>
    /// Grows each x edge by dx and each y edge by dy, and negative values shrink the box. Example:
    /// (0, 0, 10, 4) with Inflate(-5, 0) brings both x edges to 5. The box becomes empty, is
    /// zeroed, and the call returns false.
    /// </summary>
    public bool Inflate(int dx, int dy)
    {
        SetRight(GetRight() - dx);
        SetLeft(GetLeft() + dx);
        SetBottom(GetBottom() - dy);
        SetTop(GetTop() + dy);
        if (!IsEmpty())
        {
            return true;
        }
        top = 0;
        bottom = 0;
        left = 0;
        right = 0;
        return false;
    }

    /// <summary>
    /// Takes the larger low edges and the smaller high edges. Example: (0, 0, 10, 10) with (5, 5,
    /// 10, 10) gives right 5, left 10, bottom 5 and top 10, so the result is non-empty and the call
    /// returns true.
    /// </summary>
    public bool Intersect(Bounds2 first, Bounds2 second)
    {
        SetRight(Math.Max(first.GetRight(), second.GetRight()));
        SetLeft(Math.Min(first.GetLeft(), second.GetLeft()));
        SetBottom(Math.Max(first.GetBottom(), second.GetBottom()));
        SetTop(Math.Min(first.GetTop(), second.GetTop()));
        if (IsEmpty())
        {
            top = 0;
            bottom = 0;
            left = 0;
            right = 0;
            return false;
        }
        return true;
    }

    /// <summary>
    /// If one input is empty, the result copies the other, and the call returns false only when
    /// both are empty. Otherwise the result is the smallest box covering both.
    /// </summary>
    public bool Union(Bounds2 first, Bounds2 second)
    {
        if (first.IsEmpty())
        {
            SetRight(second.GetRight());
            SetLeft(second.GetLeft());
            SetBottom(second.GetBottom());
            SetTop(second.GetTop());
            return !IsEmpty();
        }
        if (second.IsEmpty())
        {
            SetRight(first.GetRight());
            SetLeft(first.GetLeft());
            SetBottom(first.GetBottom());
            SetTop(first.GetTop());
            return !IsEmpty();
        }
        SetRight(Math.Min(first.GetRight(), second.GetRight()));
        SetLeft(Math.Max(first.GetLeft(), second.GetLeft()));
        SetBottom(Math.Min(first.GetBottom(), second.GetBottom()));
        SetTop(Math.Max(first.GetTop(), second.GetTop()));
        return true;
    }

    /// <summary>
    /// Only a non-empty box moves. An empty box is zeroed instead.
    /// </summary>
    public bool Offset(int dx, int dy)
    {
        if (!IsEmpty())
        {
            SetRight(GetRight() + dx);
            SetLeft(GetLeft() + dx);
            SetBottom(GetBottom() + dy);
            SetTop(GetTop() + dy);
            return true;
        }
        top = 0;
        bottom = 0;
        left = 0;
        right = 0;
        return false;
    }
}
