/*
 * Describes a linear gradient as a direction plus a list of color stops, and renders it as a
 * readable brush description. The direction is either a measured angle or one of four diagonal
 * corners. ToString converts the angle to degrees, writes each stop's color as hexadecimal ARGB,
 * and adds an opacity when the stop carries a percentage.
 */
using SelneNo.Extensions;

internal sealed class GradientSpec : GradientBase
{
    private readonly LabelAnchor _shapeCalculationType;
    private readonly System.Collections.Generic.IList<ColorBinding> _points;
    private readonly SharedResourceWrapper _angle;

    /// <summary>
    /// The base always receives ShapeKind.Linear; the stop list is kept as given, not copied here.
    /// </summary>
    public GradientSpec(LabelAnchor shapeCalculationType, SharedResourceWrapper angle, System.Collections.Generic.IList<ColorBinding> points)
        : base(ShapeKind.Linear)
    {
        _shapeCalculationType = shapeCalculationType;
        _angle = angle;
        _points = points;
    }

    public LabelAnchor GetAnchor()
    {
        return this._shapeCalculationType;
    }

    public SharedResourceWrapper GetAngle()
    {
        return this._angle;
    }

    public System.Collections.Generic.IList<ColorBinding> GetColorStops()
    {
        return this._points;
    }

    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder("LinearGradientBrush(");
        string colorType = string.Empty;
        switch (GetAnchor())
        {
            // With no angle set, the direction text stays empty and the output starts straight
            // with the color stops.
            case LabelAnchor.Angle:
                if (GetAngle() != null)
                {
                    float angleInDegree = 0;
                    switch (GetAngle().GetWrappedValue().GetStyle())
                    {
                        // 400 grad is a full turn, so 0.9 scales grad to degrees: 100 grad gives
                        // 90.
                        case CssUnit.Grad:
                            angleInDegree = (float)(GetAngle().GetWrappedValue().GetSize() * 0.9);
                            break;
                        // π radians equal 180 degrees, so 1.5708 rad gives about 90.
                        case CssUnit.Rad:
                            angleInDegree = (float)(GetAngle().GetWrappedValue().GetSize() * 180.0 / System.Math.PI);
                            break;
                        // Any other unit leaves the angle at 0.
                        case CssUnit.Deg:
                            angleInDegree = GetAngle().GetWrappedValue().GetSize();
                            break;
                    }

                    // Culture-fixed formatting keeps the decimal separator stable across machines.
                    colorType = angleInDegree.ToString(ParseContext.Culture);
                }

                break;
            case LabelAnchor.BottomLeft:
                colorType = "BottomLeftDiagonal";
                break;
            case LabelAnchor.BottomRight:
                colorType = "BottomRightDiagonal";
                break;
            case LabelAnchor.TopLeft:
                colorType = "TopLeftDiagonal";
                break;
            case LabelAnchor.TopRight:
                colorType = "TopRightDiagonal";
                break;
        }

        sb.Append(colorType);
        foreach (var point in GetColorStops())
        {
            // x8 pads to eight lowercase digits, so opaque red prints as ffff0000.
            sb.AppendFormat(", {{Color:Name=0x{0}", point.GetColor().ToArgb().ToString("x8"));
            // Only percentages become opacity: 50% is written as 0.5; other units are skipped.
            if (point.GetOverride() != null && point.GetOverride().GetStyle() == CssUnit.Percent)
            {
                sb.AppendFormat(SizedStyleKey.Culture, "/Property:Opacity={0}", (point.GetOverride().GetSize() / 100.0f).ToString(ParseContext.Culture));
            }
        }

        sb.Append(')');
        return sb.ToString();
    }
}
