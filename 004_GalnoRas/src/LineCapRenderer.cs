/*
 * Translates a GDI+ LineCap into settings on a Pen2: a cap value on the pen, plus an ArrowStyle on
 * one end of the object that the pen's Transform method returns. The public overload maps each
 * LineCap member to a cap and arrow pair, and the private overload applies that pair. Anchor caps
 * become a Flat cap with an arrow shape, while the plain caps pass through with no arrow.
 */
using global::System;

internal sealed class LineCapRenderer
{
    internal static void ApplyLineCap(Pen2 result, global::System.Drawing.Drawing2D.LineCap lineCap, bool isStartCap)
    {
        // Worked mappings: ArrowAnchor gives Flat with Arrow and RoundAnchor gives Flat with Oval.
        // Triangle becomes Round with no arrow. SquareAnchor and DiamondAnchor both give Flat with
        // Diamond.
        switch(lineCap)
        {
            case global::System.Drawing.Drawing2D.LineCap.Flat:
            case global::System.Drawing.Drawing2D.LineCap.NoAnchor:
            case global::System.Drawing.Drawing2D.LineCap.AnchorMask:
                ApplyLineCap(result, lineCap, ArrowStyle.None, ConnectorType.Straight, isStartCap);
                break;
            case global::System.Drawing.Drawing2D.LineCap.SquareAnchor:
                ApplyLineCap(result, global::System.Drawing.Drawing2D.LineCap.Flat, ArrowStyle.Diamond, ConnectorType.Straight, isStartCap);
                break;
            case global::System.Drawing.Drawing2D.LineCap.Square:
            case global::System.Drawing.Drawing2D.LineCap.Round:
                ApplyLineCap(result, lineCap, ArrowStyle.None, ConnectorType.Straight, isStartCap);
                break;
            case global::System.Drawing.Drawing2D.LineCap.Triangle:
                ApplyLineCap(result, global::System.Drawing.Drawing2D.LineCap.Round, ArrowStyle.None, ConnectorType.Straight, isStartCap);
                break;
            case global::System.Drawing.Drawing2D.LineCap.DiamondAnchor:
                ApplyLineCap(result, global::System.Drawing.Drawing2D.LineCap.Flat, ArrowStyle.Diamond, ConnectorType.Straight, isStartCap);
                break;
            case global::System.Drawing.Drawing2D.LineCap.RoundAnchor:
                ApplyLineCap(result, global::System.Drawing.Drawing2D.LineCap.Flat, ArrowStyle.Oval, ConnectorType.Straight, isStartCap);
                break;
            case global::System.Drawing.Drawing2D.LineCap.ArrowAnchor:
                ApplyLineCap(result, global::System.Drawing.Drawing2D.LineCap.Flat, ArrowStyle.Arrow, ConnectorType.Straight, isStartCap);
                break;
            case global::System.Drawing.Drawing2D.LineCap.Custom:
                ApplyLineCap(result, global::System.Drawing.Drawing2D.LineCap.Flat, ArrowStyle.Custom, ConnectorType.Straight, isStartCap);
                break;
            default:
                // Any value outside the listed members, such as an arbitrary integer cast to
                // LineCap, is rejected.
                throw new ArgumentOutOfRangeException(nameof(lineCap));
        }
    }

    private static void ApplyLineCap(Pen2 result, global::System.Drawing.Drawing2D.LineCap newValue, ArrowStyle capStyle, ConnectorType multiplier, bool isStartCap)
    {
        var dashCap=result.Transform();

        // With isStartCap true, the value goes to EndCap and the arrow to the Left end. With
        // false, the value goes to StartCap and the arrow to the Right end.
        if(isStartCap)
        {
            result.EndCap(newValue);
            dashCap.Left().SetArrowStyle(capStyle);
        }
        else
        {
            result.StartCap(newValue);
            dashCap.Right().SetArrowStyle(capStyle);
        }

        // The connector style is set on every call, and every case above passes Straight.
        dashCap.SetStyle(multiplier);
    }
}
