/// <summary>
/// Builds a Pen4 from packed style flags, a brush point whose X gives the width, and a packed
/// color. CreatePen returns null when the style bits are Null. Otherwise it sets a round start cap
/// and maps the style bits to a dash style; Solid and InsideFrame both give solid, and any other
/// unlisted style throws ArgumentOutOfRangeException. End-cap and join bits that match no case
/// leave the pen's own defaults. A width of 0 becomes 1, so an X of 0 gives width 1 and an X of 3
/// gives width 3. CreatePen reads the current field values on every call.
/// </summary>
internal sealed class LineFormat : ShallowCloneable
{
    private LineFlags styleFlags;
    private ShortPoint brush;
    private PackedColor5 colorRef;

    internal LineFlags GetStyleFlags() => this.styleFlags;

    internal void SetStyleFlags(LineFlags a) => this.styleFlags = a;

    internal ShortPoint GetBrush() => this.brush;

    internal void SetBrush(ShortPoint a) => this.brush = a;

    internal PackedColor5 GetColorRef() => this.colorRef;

    internal void SetColorRef(PackedColor5 a) => this.colorRef = a;

    internal Pen4 CreatePen()
    {
        if ((this.GetStyleFlags() & LineFlags.StyleMask) == LineFlags.Null)
            return null;
        Pen4 instance = new Pen4(this.GetColorRef().ToColor());
        instance.SetStartCap(LineCap3.Round);
        switch (this.GetStyleFlags() & LineFlags.StyleMask)
        {
            case LineFlags.Solid:
            case LineFlags.InsideFrame:
                instance.SetDashStyle(LineDashStyle.Solid);
                break;
            case LineFlags.Dash:
                instance.SetDashStyle(LineDashStyle.Dash);
                break;
            case LineFlags.Dot:
                instance.SetDashStyle(LineDashStyle.Dot);
                break;
            case LineFlags.DashDot:
                instance.SetDashStyle(LineDashStyle.DashDot);
                break;
            case LineFlags.DashDotDot:
                instance.SetDashStyle(LineDashStyle.DashDotDot);
                break;
            case LineFlags.Null:
            default:
                throw new System.ArgumentOutOfRangeException();
        }
        switch (this.GetStyleFlags() & LineFlags.EndCapMask)
        {
            case LineFlags.EndCapRound:
                instance.SetEndCap(LineCap3.Round);
                break;
            case LineFlags.EndCapSquare:
                instance.SetEndCap(LineCap3.Square);
                break;
            case LineFlags.EndCapFlat:
                instance.SetEndCap(LineCap3.Flat);
                break;
        }
        switch (this.GetStyleFlags() & LineFlags.JoinMask)
        {
            case LineFlags.JoinRound:
                instance.SetLineJoin(LineJoinStyle.Round);
                break;
            case LineFlags.JoinBevel:
                instance.SetLineJoin(LineJoinStyle.Bevel);
                break;
            case LineFlags.JoinMiter:
                instance.SetLineJoin(LineJoinStyle.Miter);
                break;
        }
        Pen4 pen = instance;
        int width;
        if ((int)this.GetBrush().GetX() == 0)
            width = 1;
        else
            width = this.GetBrush().GetX();
        pen.SetWidth(width);
        return instance;
    }
}
