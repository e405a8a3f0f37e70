/*
 * Maps DashStyle and ExtendedDashStyle values to dash arrays of alternating dash and gap lengths,
 * and maps DashStyle to BorderDashStyle. Each lookup table is a static dictionary built on first
 * use and rebuilt whenever it is null or empty. A style missing from a table yields a new {1}
 * array, the same pattern as Solid. Arrays stored in the tables are returned as they are, so a
 * caller that changes one changes every later result for that style.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using Aspose.BarCode;

/// <summary>
/// Provides dash patterns for border styles
/// </summary>
internal static class DashPatternProvider
{
    /// <summary>
    /// Both tables start null and are filled by the first GetDashArray call for their enum type.
    /// </summary>
    private static Dictionary<GalnoRas.Signature.Domain.DashStyle, float[]> Styles { get; set; }
    private static Dictionary<ExtendedDashStyle, float[]> ExtendStyles { get; set; }

    public static float[] GetDashArray(GalnoRas.Signature.Domain.DashStyle style)
    {
        if (DashPatternProvider.Styles == null || DashPatternProvider.Styles.Count == 0)
        {
            DashPatternProvider.Styles = new Dictionary<GalnoRas.Signature.Domain.DashStyle, float[]>();
            DashPatternProvider.Styles.Add(GalnoRas.Signature.Domain.DashStyle.Solid, new float[] { 1f });
            // Dash is 10 on and 5 off; the dot styles add a 3-unit dot and a 5-unit gap, so
            // DashDot {10,5,3,5} repeats every 23 units.
            DashPatternProvider.Styles.Add(GalnoRas.Signature.Domain.DashStyle.Dash, new float[] { 10, 5 });
            DashPatternProvider.Styles.Add(GalnoRas.Signature.Domain.DashStyle.DashDot, new float[] { 10, 5, 3, 5 });
            DashPatternProvider.Styles.Add(GalnoRas.Signature.Domain.DashStyle.DashDotDot, new float[] { 10, 5, 3, 5, 3, 5 });
            DashPatternProvider.Styles.Add(GalnoRas.Signature.Domain.DashStyle.DashLongDash, new float[] { 20, 5 });
            DashPatternProvider.Styles.Add(GalnoRas.Signature.Domain.DashStyle.DashLongDashDot, new float[] { 20, 5, 3, 5 });
            // RoundDot and SquareDot both get {3,3}, so the two styles draw alike here.
            DashPatternProvider.Styles.Add(GalnoRas.Signature.Domain.DashStyle.RoundDot, new float[] { 3, 3 });
            DashPatternProvider.Styles.Add(GalnoRas.Signature.Domain.DashStyle.SquareDot, new float[] { 3, 3 });
        }

        return DashPatternProvider.Styles.ContainsKey(style) ? DashPatternProvider.Styles[style] : new float[] { 1f };
    }

    public static float[] GetDashArray(ExtendedDashStyle style)
    {
        if (DashPatternProvider.ExtendStyles == null || DashPatternProvider.ExtendStyles.Count == 0)
        {
            DashPatternProvider.ExtendStyles = new Dictionary<ExtendedDashStyle, float[]>();
            DashPatternProvider.ExtendStyles.Add(ExtendedDashStyle.Default, new float[] { 1 });
            // Extended patterns use smaller units, e.g. LongDashDotDot {8,3,1,3,1,3} repeats every
            // 19 units.
            DashPatternProvider.ExtendStyles.Add(ExtendedDashStyle.ShortDash, new float[] { 3, 1 });
            DashPatternProvider.ExtendStyles.Add(ExtendedDashStyle.ShortDot, new float[] { 1, 1 });
            DashPatternProvider.ExtendStyles.Add(ExtendedDashStyle.ShortDashDot, new float[] { 3, 1, 1, 1 });
            DashPatternProvider.ExtendStyles.Add(ExtendedDashStyle.ShortDashDotDot, new float[] { 3, 1, 1, 1, 1, 1 });
            DashPatternProvider.ExtendStyles.Add(ExtendedDashStyle.Dot, new float[] { 1, 3 });
            DashPatternProvider.ExtendStyles.Add(ExtendedDashStyle.Dash, new float[] { 4, 3 });
            DashPatternProvider.ExtendStyles.Add(ExtendedDashStyle.LongDash, new float[] { 8, 3 });
            DashPatternProvider.ExtendStyles.Add(ExtendedDashStyle.DashDot, new float[] { 4, 3, 1, 3 });
            DashPatternProvider.ExtendStyles.Add(ExtendedDashStyle.LongDashDot, new float[] { 8, 3, 1, 3 });
            DashPatternProvider.ExtendStyles.Add(ExtendedDashStyle.LongDashDotDot, new float[] { 8, 3, 1, 3, 1, 3 });
        }

        return DashPatternProvider.ExtendStyles.ContainsKey(style) ? DashPatternProvider.ExtendStyles[style] : new float[] { 1f };
    }

    /// <summary>
    /// Collapses eight DashStyle values onto five BorderDashStyle values: both dot styles become
    /// Dot, DashLongDash becomes Dash, DashLongDashDot becomes DashDotDot, and any unlisted value
    /// becomes Solid.
    /// </summary>
    public static BorderDashStyle ToBorderDashStyle(GalnoRas.Signature.Domain.DashStyle style)
    {
        BorderDashStyle result;
        switch (style)
        {
            case GalnoRas.Signature.Domain.DashStyle.Solid: result = BorderDashStyle.Solid; break;
            case GalnoRas.Signature.Domain.DashStyle.RoundDot: result = BorderDashStyle.Dot; break;
            case GalnoRas.Signature.Domain.DashStyle.SquareDot: result = BorderDashStyle.Dot; break;
            case GalnoRas.Signature.Domain.DashStyle.Dash: result = BorderDashStyle.Dash; break;
            case GalnoRas.Signature.Domain.DashStyle.DashLongDash: result = BorderDashStyle.Dash; break;
            case GalnoRas.Signature.Domain.DashStyle.DashDot: result = BorderDashStyle.DashDot; break;
            case GalnoRas.Signature.Domain.DashStyle.DashDotDot: result = BorderDashStyle.DashDotDot; break;
            case GalnoRas.Signature.Domain.DashStyle.DashLongDashDot: result = BorderDashStyle.DashDotDot; break;
            default: result = BorderDashStyle.Solid; break;
        }
        return result;
    }
}
