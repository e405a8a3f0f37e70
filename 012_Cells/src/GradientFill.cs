/*
 * Converts between a gradient held as colour stops, an angle, a path type and fill-to edges, and
 * the two-colour gradient of CellFormat7, which is a ColorBand style plus a numeric variant.
 * Create reads a format into a new GradientFill and ApplyTo writes one back. The angles and
 * fill-to values Create writes are the ones ApplyTo tests for, so a round trip keeps style and
 * variant for the cases both handle. Both sides mark a path gradient with the same pooled string,
 * StringPool.Lookup(-187829817). AreEqual compares two instances field by field.
 */
using System;

internal sealed class GradientFill
{
    /// <summary>
    /// Create writes only 0, 0.5 and 1 into the fill-to edges, and ApplyTo tests only for those
    /// values.
    /// </summary>
    internal double FillToLeft;
    internal double FillToTop;
    internal double FillToRight;
    internal double FillToBottom;
    internal string PathType;
    /// <summary>
    /// Degrees; ApplyTo maps only the eight multiples of 45 to a band style.
    /// </summary>
    internal int Angle;
    /// <summary>
    /// Create fills StopPositions and StopColors with the same number of entries.
    /// </summary>
    internal double[] StopPositions;
    internal CellColor[] StopColors;

    /// <summary>
    /// Two nulls are equal and a single null is not. Otherwise every scalar must match exactly.
    /// Each stop array must be null on both sides, or have the same length and equal items,
    /// compared with != for positions and CellColor.Equals for colours.
    /// </summary>
    internal static bool AreEqual(GradientFill first, GradientFill second)
    {
        if (first == null && second == null)
        {
            return true;
        }
        if (first != null && second != null)
        {
            if (first.FillToLeft != second.FillToLeft)
            {
                return false;
            }
            if (first.FillToTop != second.FillToTop)
            {
                return false;
            }
            if (first.FillToRight != second.FillToRight)
            {
                return false;
            }
            if (first.FillToBottom != second.FillToBottom)
            {
                return false;
            }
            if (first.PathType != second.PathType)
            {
                return false;
            }
            if (first.Angle != second.Angle)
            {
                return false;
            }
            if (first.FillToLeft != second.FillToLeft)
            {
                return false;
            }
            if (first.StopPositions != null || second.StopPositions != null)
            {
                if (first.StopPositions != null && second.StopPositions != null)
                {
                    if (first.StopPositions.Length != second.StopPositions.Length)
                    {
                        return false;
                    }
                    int num = first.StopPositions.Length;
                    int num2 = 0;
                    while (num2 < num)
                    {
                        if (first.StopPositions[num2] != second.StopPositions[num2])
                        {
                            return false;
                        }
                        num2++;
                    }
                }
                else
                {
                    return false;
                }
            }
            if (first.StopColors != null || second.StopColors != null)
            {
                if (first.StopColors != null && second.StopColors != null)
                {
                    if (first.StopColors.Length != second.StopColors.Length)
                    {
                        return false;
                    }
                    int num = first.StopColors.Length;
                    int num2 = 0;
                    while (num2 < num)
                    {
                        if (!first.StopColors[num2].Equals(second.StopColors[num2]))
                        {
                            return false;
                        }
                        num2++;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    internal static void ApplyTo(GradientFill fill, CellFormat7 format)
    {
        ColorBand style = ColorBand.Horizontal;
        int variant = 0;
        // An empty or missing stop list leaves the format unchanged; a list of exactly one stop
        // uses that stop for both colours.
        if (fill.StopColors == null || fill.StopColors.Length == 0)
        {
            return;
        }
        // Only the first two stops are read. With the three stops Create writes for variant 3, the
        // second one is the middle colour.
        CellColor color1 = fill.StopColors[0];
        CellColor color2 = fill.StopColors.Length > 1 ? fill.StopColors[1] : color1;
        if (fill.PathType != null)
        {
            // A path gradient becomes FromCenter when FillToRight is 0.5, otherwise FromCorner
            // with a variant taken from FillToRight and FillToLeft: 1 and 1 give 4, 1 and anything
            // else 3, 0 and 0 give 1, 0 and anything else 2. Any other FillToRight leaves variant
            // 0. Left 1 and right 0, as Create writes for variant 2, return variant 2.
            if (fill.PathType == StringPool.Lookup(-187829817))
            {
                if (fill.FillToRight == 0.5)
                {
                    style = ColorBand.FromCenter;
                }
                else
                {
                    style = ColorBand.FromCorner;
                    if (fill.FillToRight == 1.0)
                    {
                        if (fill.FillToLeft == 1.0)
                        {
                            variant = 4;
                        }
                        else
                        {
                            variant = 3;
                        }
                    }
                    else if (fill.FillToRight == 0.0)
                    {
                        if (fill.FillToLeft == 0.0)
                        {
                            variant = 1;
                        }
                        else
                        {
                            variant = 2;
                        }
                    }
                }
                format.SetTwoColorGradient(color1, color2, style, variant);
                format.SetGradientEnabled(true);
                return;
            }
        }
        // Linear gradients map the angle: 0 and 180 to Vertical, 90 and 270 to Horizontal, 45 and
        // 225 to DiagonalUp, 135 and 315 to DiagonalDown. The first of each pair gives variant 1,
        // or 3 when there are exactly three stops, and the second gives variant 2. Any other angle
        // keeps Horizontal with variant 0.
        int angle = fill.Angle;
        switch (angle)
        {
            case 0:
                style = ColorBand.Vertical;
                variant = ((fill.StopColors.Length != 3) ? 1 : 3);
                break;
            case 180:
                style = ColorBand.Vertical;
                variant = 2;
                break;
            case 90:
                style = ColorBand.Horizontal;
                variant = ((fill.StopColors.Length != 3) ? 1 : 3);
                break;
            case 270:
                style = ColorBand.Horizontal;
                variant = 2;
                break;
            case 45:
                style = ColorBand.DiagonalUp;
                variant = ((fill.StopColors.Length != 3) ? 1 : 3);
                break;
            case 225:
                style = ColorBand.DiagonalUp;
                variant = 2;
                break;
            case 135:
                style = ColorBand.DiagonalDown;
                variant = ((fill.StopColors.Length != 3) ? 1 : 3);
                break;
            case 315:
                style = ColorBand.DiagonalDown;
                variant = 2;
                break;
        }
        format.SetTwoColorGradient(color1, color2, style, variant);
        format.SetGradientEnabled(true);
    }

    internal static GradientFill Create(CellFormat7 format)
    {
        if (!format.IsGradient())
        {
            return null;
        }
        // The fill carries the format's two colours as its stops. A style or variant not handled
        // below leaves the stops null or the angle at 0.
        CellColor color1 = format.GradientColor1;
        CellColor color2 = format.GradientColor2;
        ColorBand style = format.GetGradientStyle();
        int variant = format.GetGradientVariant();
        GradientFill fill = new GradientFill();
        switch (style)
        {
            case ColorBand.DiagonalDown:
            case ColorBand.DiagonalUp:
            case ColorBand.Horizontal:
            case ColorBand.Vertical:
                // Variants 1 and 2 are two stops from color1 to color2. Variant 3 mirrors them as
                // three stops, color1, color2, color1, at 0, 0.5 and 1.
                switch (variant)
                {
                    case 1:
                    case 2:
                        fill.StopPositions = new double[]
                        {
                            0.0,
                            1.0
                        };
                        fill.StopColors = new CellColor[]
                        {
                            color1,
                            color2
                        };
                        break;
                    case 3:
                        fill.StopPositions = new double[]
                        {
                            0.0,
                            0.5,
                            1.0
                        };
                        fill.StopColors = new CellColor[]
                        {
                            color1,
                            color2,
                            color1
                        };
                        break;
                }
                break;
            // Both radial styles become a path gradient with two stops; the fill-to edges set
            // below carry the direction.
            case ColorBand.FromCenter:
            case ColorBand.FromCorner:
                fill.PathType = StringPool.Lookup(-187829817);
                fill.StopPositions = new double[]
                {
                    0.0,
                    1.0
                };
                fill.StopColors = new CellColor[]
                {
                    color1,
                    color2
                };
                break;
        }
        // Each linear style gets the angle ApplyTo maps back. Variants 1 and 3 share the first
        // angle of the pair and variant 2 takes the opposite one, so Horizontal variant 2 becomes
        // 270 and returns as Horizontal variant 2.
        switch (style)
        {
            case ColorBand.Horizontal:
                switch (variant)
                {
                    case 1:
                        fill.Angle = 90;
                        break;
                    case 2:
                        fill.Angle = 270;
                        break;
                    case 3:
                        fill.Angle = 90;
                        break;
                }
                break;
            case ColorBand.Vertical:
                switch (variant)
                {
                    case 1:
                        fill.Angle = 0;
                        break;
                    case 2:
                        fill.Angle = 180;
                        break;
                    case 3:
                        fill.Angle = 0;
                        break;
                }
                break;
            case ColorBand.DiagonalUp:
                switch (variant)
                {
                    case 1:
                        fill.Angle = 45;
                        break;
                    case 2:
                        fill.Angle = 225;
                        break;
                    case 3:
                        fill.Angle = 45;
                        break;
                }
                break;
            case ColorBand.DiagonalDown:
                switch (variant)
                {
                    case 1:
                        fill.Angle = 135;
                        break;
                    case 2:
                        fill.Angle = 315;
                        break;
                    case 3:
                        fill.Angle = 135;
                        break;
                }
                break;
            // Variant 2 sets left and top to 1, variant 3 sets right and bottom, and variant 4
            // sets all four; variant 1 leaves all at 0. ApplyTo reads only FillToRight and
            // FillToLeft to recover the variant.
            case ColorBand.FromCorner:
                switch (variant)
                {
                    case 2:
                        fill.FillToLeft = 1.0;
                        fill.FillToTop = 1.0;
                        break;
                    case 3:
                        fill.FillToRight = 1.0;
                        fill.FillToBottom = 1.0;
                        break;
                    case 4:
                        {
                            double num3;
                            fill.FillToLeft = (fill.FillToRight = (num3 = 1.0));
                            fill.FillToTop = (fill.FillToBottom = num3);
                            break;
                        }
                }
                break;
            // All four edges at 0.5 mark the centre, which ApplyTo detects from FillToRight alone.
            case ColorBand.FromCenter:
                {
                    double num3;
                    fill.FillToLeft = (fill.FillToRight = (num3 = 0.5));
                    fill.FillToTop = (fill.FillToBottom = num3);
                    break;
                }
        }
        return fill;
    }
}
