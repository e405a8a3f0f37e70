/*
 * Writes CSS border declarations for up to four sides into an MLa writer, with optional padding
 * and extra mso-prefixed properties. g checks a BorderCollection with e() and hands its sides to
 * h, which calls i once per side. i skips null or invisible borders, can swap Left and Right, and
 * delegates to WriteBorder. WriteBorder takes property names from the static tables by side and
 * converts style, colour and width through the private helpers. j writes one border to all four
 * sides, and m writes one combined value for the horizontal or vertical inner border.
 */
using System;
using ZenbeMex;

internal static class uRa
{
    /// <summary>
    /// Property-name tables with four entries each, indexed by (int)BorderType in WriteBorder and
    /// i, so every side passed in must cast to 0..3 and the entries must follow that enum order.
    /// </summary>
    private static readonly string[] borderStyleNames = new string[] { iEb.i(-612478696), iEb.i(-612478634), iEb.i(-612478481), iEb.i(-612478552) };
    private static readonly string[] borderWidthNames = new string[] { iEb.i(-612478718), iEb.i(-612478786), iEb.i(-612478506), iEb.i(-612478575) };
    private static readonly string[] borderColorNames = new string[] { iEb.i(-612478612), iEb.i(-612478810), iEb.i(-612478671), iEb.i(-612478586) };
    private static readonly string[] paddingNames = new string[] { iEb.i(-612476888), iEb.i(-612474969), iEb.i(-612474883), iEb.i(-612476897) };
    private static readonly string[] msoBorderStyleNames = new string[] { iEb.i(-612477687), iEb.i(-612477867), iEb.i(-612477991), iEb.i(-612477956) };
    private static readonly string[] msoBorderWidthNames = new string[] { iEb.i(-612477653), iEb.i(-612477847), iEb.i(-612478175), iEb.i(-612478012) };

    /// <summary>
    /// Returns false and writes nothing when the collection's e() check fails. It passes false as
    /// bl4, so isRTL is false on this path and Inset/Outset are never swapped.
    /// </summary>
    internal static bool g(MLa doc, BorderCollection borderCollections, bool bl1, bool bl2, bool
                                   bl3)
    {
        if (!borderCollections.e())
        {
            return false;
        }
        return h(doc, borderCollections.Top, borderCollections.Left, borderCollections.Bottom,
                 borderCollections.Right, bl1, bl2, bl3, false);
    }

    internal static bool h(MLa doc, ZenbeMex.Border border1, ZenbeMex.Border border2,
                                   ZenbeMex.Border border3,
                                   ZenbeMex.Border border4, bool bl1, bool bl2, bool bl3,
                                   bool bl4)
    {
        // All four results are stored before they are combined, so every side is written even
        // after an earlier one succeeds; a plain || chain of the calls would short-circuit and
        // skip the later sides.
        bool num = i(doc, border1, ZenbeMex.BorderType.Top, bl1, bl2, bl3, bl4);
        bool num2 = i(doc, border2, ZenbeMex.BorderType.Left, bl1, bl2, bl3, bl4);
        bool num3 = i(doc, border3, ZenbeMex.BorderType.Bottom, bl1, bl2, bl3, bl4);
        bool num4 = i(doc, border4, ZenbeMex.BorderType.Right, bl1, bl2, bl3, bl4);
        return num || num2 || num3 || num4;
    }

    /// <summary>
    /// Writes one side and returns true, or returns false with no output for a null or invisible
    /// border. bl1 enables padding, bl2 mirrors the side, bl3 enables mso properties and bl4 is the
    /// RTL flag for Inset/Outset.
    /// </summary>
    internal static bool i(MLa doc, ZenbeMex.Border border, ZenbeMex.BorderType borderType,
                                   bool bl1, bool bl2, bool bl3,
                                   bool bl4)
    {
        if (border == null)
        {
            return false;
        }

        if (!border.IsVisible)
        {
            return false;
        }

        ZenbeMex.BorderType borderType2 = borderType;
        // Only Left and Right are swapped; Top and Bottom keep their side. The swapped side is
        // used for both border and padding, so a Left border with bl2 set lands in the Right entry
        // of every table.
        if (bl2)
        {
            switch (borderType)
            {
                case ZenbeMex.BorderType.Left:
                    borderType2 = ZenbeMex.BorderType.Right;
                    break;
                case ZenbeMex.BorderType.Right:
                    borderType2 = ZenbeMex.BorderType.Left;
                    break;
            }
        }

        WriteBorder(doc, border, borderType2, bl3, bl4);
        // Padding is written only when requested and DistanceFromText is strictly positive, so a
        // zero distance emits no padding property.
        if (bl1 && border.DistanceFromText > 0.0)
        {
            doc.h(paddingNames[(int)borderType2], border.DistanceFromText, gMa.Pt);
        }

        return true;
    }

    /// <summary>
    /// Writes the same border to all four sides in Bottom, Left, Right, Top order, with isRTL false
    /// and no padding. border must be non-null because IsVisible is read directly.
    /// </summary>
    internal static bool j(ZenbeMex.Border border, MLa cssWriter, bool bl)
    {
        if (!border.IsVisible)
        {
            return false;
        }
        WriteBorder(cssWriter, border, ZenbeMex.BorderType.Bottom, bl, false);
        WriteBorder(cssWriter, border, ZenbeMex.BorderType.Left, bl, false);
        WriteBorder(cssWriter, border, ZenbeMex.BorderType.Right, bl, false);
        WriteBorder(cssWriter, border, ZenbeMex.BorderType.Top, bl, false);
        return true;
    }

    internal static bool k(ZenbeMex.LineStyle style)
    {
        // Unsigned range checks: subtracting a lower bound wraps smaller values to large numbers,
        // so each test accepts one closed range. The method returns true for underlying values
        // 1–3, 5–9 and 22–25. For example, 4 gives 3 > 2 in the first test and a wrapped 4-5 in
        // the others, so it returns false.
        if ((uint)(style - 1) <= 2u || (uint)(style - 5) <= 4u || (uint)(style - 22) <= 3u)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Width in points for CSS: a positive C() is raised to at least 0.75, so 0.25 becomes 0.75 and
    /// 1.5 stays 1.5; zero or a negative value gives 0.
    /// </summary>
    internal static float l(ZenbeMex.Border border)
    {
        if (border.C() > 0f)
        {
            return Math.Max(border.C(), 0.75f);
        }

        return 0f;
    }

    /// <summary>
    /// Only Horizontal and Vertical select a property name; any other type returns with nothing
    /// written. The value combines the raw LineWidth (not clamped as in l), the mso style, and the
    /// E() colour without passing it through GetBorderColor.
    /// </summary>
    internal static void m(MLa css, ZenbeMex.Border border, ZenbeMex.BorderType borderType)
    {
        string text;
        switch (borderType)
        {
            case ZenbeMex.BorderType.Horizontal:
                text = iEb.i(-612477612);
                break;
            case ZenbeMex.BorderType.Vertical:
                text = iEb.i(-612477734);
                break;
            default:
                return;
        }

        cIa value = new cIa(new gKa(border.LineWidth, gMa.Pt), new WJa(GetMsoBorderStyle(border.LineStyle)),
                                  new NIa(border.E()));
        css.A(new CLa(text, value));
    }

    /// <summary>
    /// Style, colour and width are written for every side passed in. The mso pair is added only
    /// when requested and IsRepresentableInCss returns false. The CSS width uses the clamped
    /// l(border), while the mso width uses the raw LineWidth.
    /// </summary>
    private static void WriteBorder(MLa cssWriter, ZenbeMex.Border border, ZenbeMex.BorderType borderType,
                                   bool isSupportOfficeTransitional, bool isRTL)
    {
        int num = (int)borderType;
        cssWriter.b(borderStyleNames[num], GetCssBorderStyle(border.LineStyle, isRTL));
        cssWriter.i(borderColorNames[num], GetBorderColor(border.E(), border.LineStyle));
        cssWriter.h(borderWidthNames[num], l(border), gMa.Pt);
        if (isSupportOfficeTransitional && !IsRepresentableInCss(border))
        {
            cssWriter.b(msoBorderStyleNames[num], GetMsoBorderStyle(border.LineStyle));
            cssWriter.h(msoBorderWidthNames[num], border.LineWidth, gMa.Pt);
        }
    }

    /// <summary>
    /// Returns the colour unchanged unless bc() is true. In that case, styles with underlying value
    /// 26 or 27 get RGB 238,238,238 and every other style gets Uh.h.
    /// </summary>
    private static Uh GetBorderColor(Uh uh, ZenbeMex.LineStyle lineStyle)
    {
        if (!uh.bc())
        {
            return uh;
        }

        if ((uint)(lineStyle - 26) <= 1u)
        {
            return Uh.Sb(238, 238, 238);
        }

        return Uh.h;
    }

    /// <summary>
    /// Several line styles share one CSS value, and unlisted styles fall to the default string.
    /// None maps to the same string that GetMsoBorderStyle uses for None.
    /// </summary>
    private static string GetCssBorderStyle(ZenbeMex.LineStyle lineStyle, bool isRTL)
    {
        switch (lineStyle)
        {
            case ZenbeMex.LineStyle.DashLargeGap:
            case ZenbeMex.LineStyle.DashSmallGap:
            case ZenbeMex.LineStyle.DashDotStroker:
                return iEb.i(-613385663);
            case ZenbeMex.LineStyle.Dot:
            case ZenbeMex.LineStyle.DotDash:
            case ZenbeMex.LineStyle.DotDotDash:
                return iEb.i(-613120425);
            case ZenbeMex.LineStyle.Double:
            case ZenbeMex.LineStyle.Triple:
            case ZenbeMex.LineStyle.DoubleWave:
                return iEb.i(-612944763);
            case ZenbeMex.LineStyle.Emboss3D:
                return iEb.i(-612478726);
            case ZenbeMex.LineStyle.Engrave3D:
                return iEb.i(-612478834);
            case ZenbeMex.LineStyle.Inset:
                // With isRTL set, Inset and Outset trade strings, so each one yields the other's
                // left-to-right value.
                if(!isRTL)
                {
                    return iEb.i(-613386004);
                }

                return iEb.i(-613385999);
            case ZenbeMex.LineStyle.Outset:
                if (!isRTL)
                {
                    return iEb.i(-613385999);
                }

                return iEb.i(-613386004);
            case ZenbeMex.LineStyle.None:
                return iEb.i(-612898600);
            default:
                return iEb.i(-613120055);
        }
    }

    /// <summary>
    /// Each listed style gets its own string; None and any unlisted style share the same fallback.
    /// </summary>
    private static string GetMsoBorderStyle(ZenbeMex.LineStyle lineStyle)
    {
        switch (lineStyle)
        {
            case ZenbeMex.LineStyle.None:
                return iEb.i(-612898600);
            case ZenbeMex.LineStyle.Single:
                return iEb.i(-613177153);
            case ZenbeMex.LineStyle.Thick:
                return iEb.i(-613177174);
            case ZenbeMex.LineStyle.Hairline:
                return iEb.i(-612479480);
            case ZenbeMex.LineStyle.Dot:
                return iEb.i(-612972355);
            case ZenbeMex.LineStyle.DashLargeGap:
                return iEb.i(-612479367);
            case ZenbeMex.LineStyle.DotDash:
                return iEb.i(-613177306);
            case ZenbeMex.LineStyle.DotDotDash:
                return iEb.i(-613177119);
            case ZenbeMex.LineStyle.Double:
                return iEb.i(-612944763);
            case ZenbeMex.LineStyle.Triple:
                return iEb.i(-613385796);
            case ZenbeMex.LineStyle.ThinThickSmallGap:
                return iEb.i(-612479380);
            case ZenbeMex.LineStyle.ThickThinSmallGap:
                return iEb.i(-612479415);
            case ZenbeMex.LineStyle.ThinThickThinSmallGap:
                return iEb.i(-612479566);
            case ZenbeMex.LineStyle.ThinThickMediumGap:
                return iEb.i(-612479598);
            case ZenbeMex.LineStyle.ThickThinMediumGap:
                return iEb.i(-612479490);
            case ZenbeMex.LineStyle.ThinThickThinMediumGap:
                return iEb.i(-612479526);
            case ZenbeMex.LineStyle.ThinThickLargeGap:
                return iEb.i(-612479683);
            case ZenbeMex.LineStyle.ThickThinLargeGap:
                return iEb.i(-612479706);
            case ZenbeMex.LineStyle.ThinThickThinLargeGap:
                return iEb.i(-612479741);
            case ZenbeMex.LineStyle.Wave:
                return iEb.i(-613116622);
            case ZenbeMex.LineStyle.DoubleWave:
                return iEb.i(-612479645);
            case ZenbeMex.LineStyle.DashSmallGap:
                return iEb.i(-612479659);
            case ZenbeMex.LineStyle.DashDotStroker:
                return iEb.i(-612479816);
            case ZenbeMex.LineStyle.Emboss3D:
                return iEb.i(-612479839);
            case ZenbeMex.LineStyle.Engrave3D:
                return iEb.i(-612479842);
            case ZenbeMex.LineStyle.Outset:
                return iEb.i(-613385999);
            case ZenbeMex.LineStyle.Inset:
                return iEb.i(-613386004);
            default:
                return iEb.i(-612898600);
        }
    }

    /// <summary>
    /// True when C() is above 0.75, or Fs.I holds for it against 0.75, and the style is one of the
    /// eight listed. WriteBorder adds mso properties only when this is false, as for any Wave
    /// border.
    /// </summary>
    private static bool IsRepresentableInCss(ZenbeMex.Border border)
    {
        return (Fs.I(0.75f, border.C()) || border.C() > 0.75f) && (border.LineStyle == ZenbeMex.LineStyle.DashSmallGap || border.LineStyle == ZenbeMex.LineStyle.Dot || border.LineStyle == ZenbeMex.LineStyle.Double || border.LineStyle == ZenbeMex.LineStyle.Emboss3D || border.LineStyle == ZenbeMex.LineStyle.Engrave3D || border.LineStyle == ZenbeMex.LineStyle.Single || border.LineStyle == ZenbeMex.LineStyle.Inset || border.LineStyle == ZenbeMex.LineStyle.Outset);
    }
}
