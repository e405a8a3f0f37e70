/*
 * Holds one dash style choice and applies it to a NodeWriter2. The five short variants map to the
 * predefined System.Drawing dash styles, and the six other variants pass explicit dash and gap
 * arrays. Clone, Equals and GetHashCode all work from the line kind and dash style, so two
 * instances with the same style compare equal and hash alike.
 */
using ZenbeMex.Drawing;
using Drawing2D = System.Drawing.Drawing2D;

internal sealed class DashStrokeStyle : ChoiceValue
{
    private DashStyle dashStyle;
    public DashStrokeStyle()
    {
    }
    /// <summary>
    /// Each array alternates dash and gap lengths; for example, DashDotPattern draws a 4-unit dash,
    /// a 3-unit gap, a 1-unit dot and a 3-unit gap, then repeats, and the long variants use an
    /// 8-unit dash.
    /// </summary>
    private static readonly float[] DashDotPattern = new float[] {4f, 3f, 1f, 3f};
    private static readonly float[] DashPattern = new float[] {4f, 3f};
    private static readonly float[] DotPattern = new float[] {1f, 3f};
    private static readonly float[] LongDashDotDotPattern = new float[] {8f, 3f, 1f, 3f, 1f, 3f};
    private static readonly float[] LongDashDotPattern = new float[] {8f, 3f, 1f, 3f};
    private static readonly float[] LongDashPattern = new float[] {8f, 3f};
    internal override void ApplyTo(NodeWriter2 writer)
    {
        // Short variants use built-in styles; the rest pass one of the static pattern arrays.
        switch (GetDashStyle())
        {
            case DashStyle.Solid:
                writer.SetDash(Drawing2D.DashStyle.Solid);
                break;
            case DashStyle.ShortDash:
                writer.SetDash(Drawing2D.DashStyle.Dash);
                break;
            case DashStyle.ShortDashDot:
                writer.SetDash(Drawing2D.DashStyle.DashDot);
                break;
            case DashStyle.ShortDashDotDot:
                writer.SetDash(Drawing2D.DashStyle.DashDotDot);
                break;
            case DashStyle.ShortDot:
                writer.SetDash(Drawing2D.DashStyle.Dot);
                break;
            case DashStyle.Dash:
                writer.SetDash(DashPattern);
                break;
            case DashStyle.DashDot:
                writer.SetDash(DashDotPattern);
                break;
            case DashStyle.Dot:
                writer.SetDash(DotPattern);
                break;
            case DashStyle.LongDash:
                writer.SetDash(LongDashPattern);
                break;
            case DashStyle.LongDashDot:
                writer.SetDash(LongDashDotPattern);
                break;
            case DashStyle.LongDashDotDot:
                writer.SetDash(LongDashDotDotPattern);
                break;
            default:
                // Reached for any DashStyle value that no case lists, such as a cast from an
                // undefined integer.
                throw new System.ArgumentOutOfRangeException();
        }
    }
    internal override ChoiceValue Clone()
    {
        DashStrokeStyle clone = new DashStrokeStyle();
        clone.SetDashStyle(GetDashStyle());
        return clone;
    }
    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }
        // The cast on the next line would throw if this check let through an object of another
        // type.
        if (!ArgumentGuard.AreEquivalent(this, obj))
        {
            return false;
        }
        DashStrokeStyle other = (DashStrokeStyle) obj;
        return GetKind().Equals(other.GetKind()) && GetDashStyle().Equals(other.GetDashStyle());
    }
    public override int GetHashCode()
    {
        // Combines the same two values that Equals compares, so equal instances give equal hashes.
        return GetKind().GetHashCode() ^ GetDashStyle().GetHashCode();
    }
    internal DashStyle GetDashStyle()
    {
        return dashStyle;
    }
    internal void SetDashStyle(DashStyle value)
    {
        dashStyle = value;
    }
    internal override LineKind GetKind()
    {
        return LineKind.Dash;
    }
}
