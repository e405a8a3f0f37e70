/// <summary>
/// A CSS line-width value: one of the keywords medium, thin or thick, or an explicit non-negative
/// length. A byte tag tells the cases apart, and the length is used only when the tag marks the
/// explicit-length case.
/// </summary>
internal struct LineWidth : System.IEquatable<LineWidth>
{
    /// <summary>
    /// 0 = medium, 1 = thin, 2 = thick, 3 = explicit length; only FromLength produces 3.
    /// </summary>
    readonly byte kind;

    readonly GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length;

    LineWidth(byte kind)
    {
        this.kind = kind;
        // Keyword values keep the default length so equality and hashing depend on the tag alone;
        // default(LineWidth) therefore equals Medium.
        length = default(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length);
    }

    LineWidth(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length)
    {
        kind = 3;
        this.length = length;
    }

    public static readonly LineWidth Medium = new LineWidth((byte)0);

    public static readonly LineWidth Thin = new LineWidth((byte)1);

    public static readonly LineWidth Thick = new LineWidth((byte)2);

    public bool IsMedium()
    {
        return kind == 0;
    }

    public bool IsLength()
    {
        return kind == 3;
    }

    public GalnoRas.Editor.HtmlCss.Css.DataTypes.Length GetLength()
    {
        if (!IsLength())
        {
            throw new System.InvalidOperationException("Current value is not a length-defined");
        }
        return length;
    }

    public string ToCssString()
    {
        switch (kind)
        {
            case 0:
                return "medium";
            case 1:
                return "thin";
            case 2:
                return "thick";
            case 3:
                // SerializeDefault writes the stored length, e.g. a 2px length gives its own
                // serialized form rather than a keyword.
                return length.SerializeDefault();
        }
        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
    }

    public bool Equals(LineWidth other)
    {
        if (kind != other.kind)
        {
            return false;
        }
        return length == other.length;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is LineWidth))
        {
            return false;
        }
        return Equals((LineWidth)obj);
    }

    public override int GetHashCode()
    {
        // Multiplying the tag by the prime 397 before XOR keeps a keyword and a length with the
        // same hash bits from colliding trivially.
        return (kind.GetHashCode() * 397) ^ length.GetHashCode();
    }

    public static bool operator ==(LineWidth left, LineWidth right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(LineWidth left, LineWidth right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Accepts only lengths valid for a border width: negatives, unitless non-zero numbers and
    /// percentages throw, while a unitless zero passes because only non-zero unitless values are
    /// rejected.
    /// </summary>
    public static LineWidth FromLength(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length)
    {
        if (length.IsNegative)
        {
            throw new System.ArgumentOutOfRangeException("length", length, "Width value cannot be negative");
        }
        if (length.IsUnitlessNonZero)
        {
            throw new System.ArgumentOutOfRangeException("length", length, "Width value cannot be non-zero unitless");
        }
        if (length.UnitType == GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.Unit.Percent)
        {
            throw new System.ArgumentOutOfRangeException("length", "Width value cannot be in percents");
        }
        return new LineWidth(length);
    }
}
