/*
 * Holds the values for drawing a style: start and end brushes, start and end pens, opacity, width,
 * height, a draw mode, and a lock flag fixed at construction. Equality compares the doubles
 * through MathUtil.AreEqual and the four reference members through object.Equals. Hashing XORs the
 * same members together. Clone returns a copy whose brushes and pens are cloned separately, while
 * the parent entity is shared.
 */
#pragma warning disable 1591
internal sealed class StyleSettings : BaseEntity
{
    private Brush2 startBrush;
    private Brush2 endBrush;
    private ColorSource startPen;
    private ColorSource endPen;
    private double opacity;
    private double width;
    private double height;
    private readonly bool locked;
    /// <summary>
    /// New instances start in DrawMode.Default until SetMode changes it.
    /// </summary>
    private DrawMode mode = DrawMode.Default;

    internal StyleSettings() : this(false)
    {
    }

    /// <summary>
    /// The lock flag is readonly, so only a constructor can set it; the parameterless constructor
    /// passes false.
    /// </summary>
    internal StyleSettings(bool locked)
    {
        this.locked = locked;
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
        {
            return true;
        }
        if (!ArgumentGuard.HaveSameType(this, obj))
        {
            return false;
        }
        StyleSettings other = (StyleSettings)obj;
        // Neither the lock flag nor the parent entity is compared, so two settings that differ
        // only in those are equal.
        return other.GetMode() == GetMode()
            && MathUtil.AreEqual(other.GetOpacity(), GetOpacity())
            && MathUtil.AreEqual(other.GetWidth(), GetWidth())
            && MathUtil.AreEqual(other.GetHeight(), GetHeight())
            && object.Equals(other.GetStartBrush(), GetStartBrush())
            && object.Equals(other.GetEndBrush(), GetEndBrush())
            && object.Equals(other.GetStartPen(), GetStartPen())
            && object.Equals(other.GetEndPen(), GetEndPen());
    }

    public override int GetHashCode()
    {
        // Null members are skipped and add nothing to the hash. Because XOR ignores order,
        // swapping the start and end brushes gives the same hash; equal objects still hash alike.
        int hash = 0;
        if (GetStartBrush() != null)
        {
            hash ^= GetStartBrush().GetHashCode();
        }
        if (GetEndBrush() != null)
        {
            hash ^= GetEndBrush().GetHashCode();
        }
        if (GetStartPen() != null)
        {
            hash ^= GetStartPen().GetHashCode();
        }
        if (GetEndPen() != null)
        {
            hash ^= GetEndPen().GetHashCode();
        }
        hash ^= GetOpacity().GetHashCode();
        hash ^= GetWidth().GetHashCode();
        hash ^= GetHeight().GetHashCode();
        hash ^= GetMode().GetHashCode();
        return hash;
    }

    internal StyleSettings Clone()
    {
        // MemberwiseClone copies every field, including the readonly lock flag. The brush and pen
        // references it copies are then replaced by their own clones wherever they are non-null.
        StyleSettings clone = (StyleSettings)MemberwiseClone();
        if (startBrush != null)
        {
            clone.startBrush = startBrush.Clone();
        }
        if (endBrush != null)
        {
            clone.endBrush = endBrush.Clone();
        }
        if (startPen != null)
        {
            clone.startPen = startPen.Clone();
        }
        if (endPen != null)
        {
            clone.endPen = endPen.Clone();
        }
        clone.opacity = opacity;
        clone.SetWidth(GetWidth());
        clone.SetHeight(GetHeight());
        clone.SetMode(GetMode());
        // The clone is given the same parent entity reference as the source, not a copy of it.
        clone.SetParentEntity(this.GetParentEntity());
        return clone;
    }

    internal Brush2 GetStartBrush()
    {
        return startBrush;
    }

    internal void SetStartBrush(Brush2 value)
    {
        startBrush = value;
    }

    internal Brush2 GetEndBrush()
    {
        return endBrush;
    }

    internal void SetEndBrush(Brush2 value)
    {
        endBrush = value;
    }

    internal ColorSource GetStartPen()
    {
        return startPen;
    }

    internal void SetStartPen(ColorSource value)
    {
        startPen = value;
    }

    internal ColorSource GetEndPen()
    {
        return endPen;
    }

    internal void SetEndPen(ColorSource value)
    {
        endPen = value;
    }

    internal double GetOpacity()
    {
        return opacity;
    }

    internal void SetOpacity(double value)
    {
        opacity = value;
    }

    internal double GetWidth()
    {
        return width;
    }

    internal void SetWidth(double value)
    {
        width = value;
    }

    internal double GetHeight()
    {
        return height;
    }

    internal void SetHeight(double value)
    {
        height = value;
    }

    internal DrawMode GetMode()
    {
        return mode;
    }

    internal void SetMode(DrawMode value)
    {
        mode = value;
    }

    internal bool IsLocked()
    {
        return locked;
    }
}
