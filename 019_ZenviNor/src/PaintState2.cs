/// <summary>
/// Holds a brush point and a packed pen color on top of StyleBase2 state. Equality requires the
/// exact same runtime type, IsSameAs on the base part, and object.Equals on each field, so a null
/// field matches only null. The hash folds the base hash, the brush and the pen together with the
/// multiplier 397 and counts a null field as 0.
/// </summary>
internal sealed class PaintState2 : StyleBase2
{
    private IntegerPoint brush;
    private PackedColor5 pen;

    internal IntegerPoint GetBrush()
    {
        return brush;
    }

    internal void SetBrush(IntegerPoint value)
    {
        brush = value;
    }

    internal PackedColor5 GetPen()
    {
        return pen;
    }

    internal void SetPen(PackedColor5 value)
    {
        pen = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923736702), base.ToString(), GetBrush(), GetPen());
    }

    protected bool ContentEquals(PaintState2 other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }
        if (!object.Equals(brush, other.brush))
        {
            return false;
        }
        return object.Equals(pen, other.pen);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return ContentEquals((PaintState2)obj);
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode() * 397;
        int brushHash = brush != null ? brush.GetHashCode() : 0;
        return (hash ^ brushHash) * 397 ^ (pen != null ? pen.GetHashCode() : 0);
    }
}
