/// <summary>
/// Holds the type, length and width of a line-end arrow and compares and hashes instances by those
/// three settings alone. Length and width start at Medium, and the type starts at the ArrowType
/// value zero. Subclasses implement ApplyTo and Clone, and a Clone override can fill its new
/// instance through CopyTo. ToLineCap and ToStyleInfo turn the settings into a GDI+ line cap or a
/// GraphicsContext, and each throws ArgumentOutOfRangeException on an enum value it does not list.
/// </summary>
internal abstract class ArrowStyle
{
    public abstract void ApplyTo(StrokeStyle p0);

    public abstract ArrowStyle Clone();

    protected void CopyTo(ArrowStyle d)
    {
        // Copying goes through the setters, so d ends with all three settings equal to this one's,
        // and Equals then holds whenever both objects pass the same-type check.
        d.SetArrowLength(this.GetArrowLength());
        d.SetArrowWidth(this.GetArrowWidth());
        d.SetArrowType(this.GetArrowType());
    }

    public override bool Equals(object d)
    {
        // Reference equality returns early; otherwise d is cast only after
        // ArgumentGuard.IsSameType accepts it, and then all three settings must match.
        if (d == this)
        {
            return true;
        }
        if (!ArgumentGuard.IsSameType(this, d))
        {
            return false;
        }
        ArrowStyle ea = (ArrowStyle)d;
        return ea.GetArrowType() == this.GetArrowType() && ea.GetArrowLength() == this.GetArrowLength() && ea.GetArrowWidth() == this.GetArrowWidth();
    }

    public override int GetHashCode()
    {
        // XOR of the three hash codes stays consistent with Equals because both use the same three
        // values.
        return this.GetArrowType().GetHashCode() ^ this.GetArrowLength().GetHashCode() ^ this.GetArrowWidth().GetHashCode();
    }

    protected System.Drawing.Drawing2D.LineCap ToLineCap()
    {
        // Only the type is used here; length and width are ignored. Arrow, Stealth and Open all
        // become ArrowAnchor, so the cap cannot tell them apart, while None becomes Flat.
        switch (this.GetArrowType())
        {
            case ZenbeMex.Drawing.ArrowType.None:
                return System.Drawing.Drawing2D.LineCap.Flat;
            case ZenbeMex.Drawing.ArrowType.Diamond:
                return System.Drawing.Drawing2D.LineCap.DiamondAnchor;
            case ZenbeMex.Drawing.ArrowType.Oval:
                return System.Drawing.Drawing2D.LineCap.RoundAnchor;
            case ZenbeMex.Drawing.ArrowType.Arrow:
            case ZenbeMex.Drawing.ArrowType.Stealth:
            case ZenbeMex.Drawing.ArrowType.Open:
                return System.Drawing.Drawing2D.LineCap.ArrowAnchor;
        }
        throw new System.ArgumentOutOfRangeException();
    }

    protected GraphicsContext ToStyleInfo()
    {
        GraphicsContext d = new GraphicsContext();
        // Length goes through Apply and width through ApplyWidth, but both use the same Small,
        // Medium, Large scale: for example, a Long length and a Wide width each become Large.
        d.Apply(ArrowStyle.ToHeadKind(this.GetArrowType()));
        d.Apply(ArrowStyle.ToSizeKind(this.GetArrowLength()));
        d.ApplyWidth(ArrowStyle.ToSizeKind(this.GetArrowWidth()));
        return d;
    }

    private static ArrowHeadKind ToHeadKind(ZenbeMex.Drawing.ArrowType d)
    {
        switch (d)
        {
            case ZenbeMex.Drawing.ArrowType.Arrow:
                return ArrowHeadKind.Arrow;
            case ZenbeMex.Drawing.ArrowType.Diamond:
                return ArrowHeadKind.Diamond;
            case ZenbeMex.Drawing.ArrowType.None:
                return ArrowHeadKind.None;
            case ZenbeMex.Drawing.ArrowType.Oval:
                return ArrowHeadKind.Oval;
            case ZenbeMex.Drawing.ArrowType.Stealth:
                return ArrowHeadKind.Stealth;
            case ZenbeMex.Drawing.ArrowType.Open:
                return ArrowHeadKind.Open;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247248868));
        }
    }

    private static ArrowSizeKind ToSizeKind(ZenbeMex.Drawing.ArrowLength d)
    {
        switch (d)
        {
            case ZenbeMex.Drawing.ArrowLength.Short:
                return ArrowSizeKind.Small;
            case ZenbeMex.Drawing.ArrowLength.Long:
                return ArrowSizeKind.Large;
            case ZenbeMex.Drawing.ArrowLength.Medium:
                return ArrowSizeKind.Medium;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247248849));
        }
    }

    private static ArrowSizeKind ToSizeKind(ZenbeMex.Drawing.ArrowWidth d)
    {
        switch (d)
        {
            case ZenbeMex.Drawing.ArrowWidth.Narrow:
                return ArrowSizeKind.Small;
            case ZenbeMex.Drawing.ArrowWidth.Medium:
                return ArrowSizeKind.Medium;
            case ZenbeMex.Drawing.ArrowWidth.Wide:
                return ArrowSizeKind.Large;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247248846));
        }
    }

    internal ZenbeMex.Drawing.ArrowLength GetArrowLength()
    {
        return this.arrowLength;
    }

    internal void SetArrowLength(ZenbeMex.Drawing.ArrowLength d)
    {
        this.arrowLength = d;
    }

    internal ZenbeMex.Drawing.ArrowWidth GetArrowWidth()
    {
        return this.arrowWidth;
    }

    internal void SetArrowWidth(ZenbeMex.Drawing.ArrowWidth d)
    {
        this.arrowWidth = d;
    }

    internal ZenbeMex.Drawing.ArrowType GetArrowType()
    {
        return this.arrowType;
    }

    internal void SetArrowType(ZenbeMex.Drawing.ArrowType d)
    {
        this.arrowType = d;
    }

    /// <summary>
    /// Has no initializer, so a new style starts with the ArrowType whose underlying value is zero.
    /// </summary>
    private ZenbeMex.Drawing.ArrowType arrowType;

    private ZenbeMex.Drawing.ArrowLength arrowLength = ZenbeMex.Drawing.ArrowLength.Medium;

    private ZenbeMex.Drawing.ArrowWidth arrowWidth = ZenbeMex.Drawing.ArrowWidth.Medium;
}
