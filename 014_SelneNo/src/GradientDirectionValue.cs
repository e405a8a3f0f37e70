/*
 * Holds the direction, optional angle and color stops of a linear gradient, and renders them as
 * text in ToString. The text starts with "linear-gradient(" and then gives a direction part: an
 * angle converted to degrees, a corner name, or nothing. Each stop's color follows in hex, and a
 * fraction is added only for percentage positions. No separator is placed between the direction
 * and the stops or between stops.
 */
using Aspose.Css;
using Aspose.Css.Model.Type;
using System.Collections.Generic;
using System.Text;

internal sealed class GradientDirectionValue : OwnedElementBase
{
    private readonly TextElement2 angle;
    private readonly IList<ColorStyleProxy> colorStops;
    private readonly GradientDirection direction;

    public GradientDirectionValue(GradientDirection direction, TextElement2 angle, IList<ColorStyleProxy> colorStops) : base(OwnerNode.Gradient)
    {
        this.direction = direction;
        this.angle = angle;
        this.colorStops = colorStops;
    }

    public GradientDirection GetDirection()
    {
        return this.direction;
    }

    public TextElement2 GetAngle()
    {
        return this.angle;
    }

    public IList<ColorStyleProxy> GetColorStops()
    {
        return this.colorStops;
    }

    public override string ToString()
    {
        string s;
        StringBuilder builder = new StringBuilder("linear-gradient(");
        switch (this.GetDirection())
        {
            case GradientDirection.Angle:
                // A null angle with the Angle direction gives an empty direction part, the same as
                // an unknown direction.
                if (this.GetAngle() != null)
                {
                    // Units other than deg, grad and rad leave the angle at 0.
                    float degrees = 0f;
                    switch (this.GetAngle().Text().GetUnit())
                    {
                        case CssUnitType.Deg:
                            degrees = this.GetAngle().Text().GetValue();
                            break;

                        case CssUnitType.Grad:
                            // 400 grad make a full turn, so 100 grad * 0.9 gives 90 degrees.
                            degrees = (float) (this.GetAngle().Text().GetValue() * 0.9);
                            break;

                        case CssUnitType.Rad:
                            // Radians are multiplied by 180 and divided by pi, so 3.14159 rad
                            // gives 180 degrees.
                            degrees = (float) ((this.GetAngle().Text().GetValue() * 180.0) / 3.1415926535897931);
                            break;
                    }
                    // Invariant culture keeps the decimal point a period whatever the machine's
                    // locale.
                    s = degrees.ToString(StyleResolver.InvariantCulture);
                    break;
                }
                s = string.Empty;
                break;

            case GradientDirection.TopLeft:
                s = "topLeft";
                break;

            case GradientDirection.TopRight:
                s = "topRight";
                break;

            case GradientDirection.BottomLeft:
                s = "bottomLeft";
                break;

            case GradientDirection.BottomRight:
                s = "bottomRight";
                break;

            default:
                s = string.Empty;
                break;
        }
        builder.Append(s);
        foreach (ColorStyleProxy stop in this.colorStops)
        {
            // The ARGB integer is written in uppercase hex without leading zeros, so 0xFFFF0000 is
            // written as FFFF0000.
            builder.AppendFormat("{0}", stop.GetColor().ToArgb().ToString("X"));
            if ((stop.GetSecondaryPart() != null) && (stop.GetSecondaryPart().GetUnit() == CssUnitType.Percent))
            {
                // Percent positions become fractions, so 50% gives " 0.5". Stops with no position
                // or another unit print only their color.
                builder.AppendFormat(CssMeasure.InvariantCulture, " {0}", (stop.GetSecondaryPart().GetValue() / 100f).ToString(StyleResolver.InvariantCulture));
            }
        }
        builder.Append(')');
        return builder.ToString();
    }
}
