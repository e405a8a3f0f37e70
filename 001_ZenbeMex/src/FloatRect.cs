/// <summary>
/// Axis-aligned rectangle stored as four float edges, with value equality and a hash taken over all
/// four. Constructors and factories fill the edges either directly or from Point2D2 values, whose
/// ektd feeds the horizontal edges and ekte the vertical ones. Shift moves this value in place
/// while Translated returns a moved copy. Edges may be reversed, and width, height and containment
/// all give the same answer whatever the edge order.
/// </summary>
internal struct FloatRect : System.IEquatable<FloatRect>
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public float Left;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public float Right;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public float Top;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public float Bottom;

    public FloatRect(Point2D2 first, Point2D2 second)
    {
        this.Left = first.ektd;
        this.Top = first.ekte;
        this.Right = second.ektd;
        this.Bottom = second.ekte;
    }

    public FloatRect(float left, float top, float right, float bottom)
    {
        this.Left = left;
        this.Top = top;
        this.Right = right;
        this.Bottom = bottom;
    }

    /// <summary>
    /// Takes top before left but builds the same rectangle as the four-edge constructor; for
    /// example (1, 2, 3, 4) gives Left 2, Top 1, Right 3, Bottom 4.
    /// </summary>
    public static FloatRect CreateSwapped(float top, float left, float right, float bottom)
    {
        return new FloatRect(left, top, right, bottom);
    }

    /// <summary>
    /// Turns a size into far edges: left 2, top 3, width 4, height 5 give Right 6 and Bottom 8.
    /// </summary>
    public static FloatRect FromPositionAndSize(float left, float top, float width, float height)
    {
        return new FloatRect(left, top, left + width, top + height);
    }

    public static FloatRect FromPoints(Point2D2 position, Point2D2 size)
    {
        return FromPositionAndSize(position.ektd, position.ekte, size.ektd, size.ekte);
    }

    /// <summary>
    /// Absolute difference, so a reversed rectangle with Left 10 and Right 4 still reports width 6.
    /// </summary>
    public float GetWidth()
    {
        return (float)System.Math.Abs(this.Right - this.Left);
    }

    public float GetHeight()
    {
        return (float)System.Math.Abs(this.Bottom - this.Top);
    }

    /// <summary>
    /// Read once at type initialisation, so later changes to the current culture do not reach
    /// ToString.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static string listSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;

    public bool Contains(Point2D2 point)
    {
        return this.ContainsWithBounds(point, true);
    }

    /// <summary>
    /// Each axis picks one of two comparisons so the tested span is the closed or open range
    /// between the two edges whichever edge is smaller; with Left 10, Right 0 and inclusive true, x
    /// = 0 is inside, and with inclusive false both x = 0 and x = 10 are outside.
    /// </summary>
    public bool ContainsWithBounds(Point2D2 point, bool inclusive)
    {
        var insideX = inclusive == (this.Left <= this.Right)
        ? !(point.ektd >= this.Left == (point.ektd > this.Right))
        : !(point.ektd > this.Left == (point.ektd >= this.Right));
        bool insideY = inclusive == (this.Top <= this.Bottom)
        ? !(point.ekte >= this.Top == (point.ekte > this.Bottom))
        : !(point.ekte > this.Top == (point.ekte >= this.Bottom));

        return insideX && insideY;
    }

    public FloatRect Translated(Point2D2 offset)
    {
        return new FloatRect(this.Left + offset.ektd, this.Top + offset.ekte, this.Right + offset.ektd, this.Bottom + offset.ekte);
    }

    public void Shift(Point2D2 offset)
    {
        this.Left += offset.ektd;
        this.Right += offset.ektd;
        this.Top += offset.ekte;
        this.Bottom += offset.ekte;
    }

    public static bool operator ==(FloatRect first, FloatRect second)
    {
        return first.Bottom == second.Bottom && first.Top == second.Top && first.Left == second.Left && first.Right == second.Right;
    }

    public static bool operator !=(FloatRect first, FloatRect second)
    {
        return !(first == second);
    }

    public bool Equals(FloatRect other)
    {
        return this == other;
    }

    public override bool Equals(object obj)
    {
        return obj is FloatRect && this.Equals((FloatRect)obj);
    }

    public override int GetHashCode()
    {
        int hash = this.Left.GetHashCode();
        hash = (hash * 397) ^ this.Right.GetHashCode();
        hash = (hash * 397) ^ this.Top.GetHashCode();
        hash = (hash * 397) ^ this.Bottom.GetHashCode();
        return hash;
    }

    public override string ToString()
    {
        return string.Format(StringTable.cgza(1247507260), this.Left, this.Top, this.Right, this.Bottom, listSeparator);
    }
}
