/*
 * Turns a style index from 1 to 48 into theme fill, effect, background, format and line objects.
 * Each public method validates the index first and then splits it in two. The row, (index - 1) / 8
 * from 0 to 5, picks from the six-entry tables. The position, (index - 1) % 8 from 0 to 7, picks
 * base colors and alphas. Indices 33 to 41 get special cases on top of the tables.
 */
using System;

internal sealed class ThemeStyleTable
{
    internal static ThemeColorGradient CreateFillStyle(int index)
    {
        Validate(index);

        // Example: index 20 gives row 19 / 8 = 2, so AlphaValues[2] = 5 is converted by
        // UnitConverter.dpsb into the transparency.
        int colorSetIndex = (index - 1) / 8;
        ZenbeMex.Themes.ThemeColor[] colors = GetBaseColors(index);
        IParagraphLayout[] alphas = GetBaseAlpha(index);
        float transparency = (float)UnitConverter.dpsb(AlphaValues[colorSetIndex]);
        return new ThemeColorGradient(0, colors, alphas, transparency);
    }

    internal static LineDefinition CreateEffectStyle(int index, bool holeSize)
    {
        Validate(index);

        int colorSetIndex = (index - 1) / 8;
        // HoleSizeValues2 is all zeros, so holeSize true always yields 0; otherwise index 20 (row
        // 2) yields 2.
        int desiredHoleSize = holeSize ? HoleSizeValues2[colorSetIndex] : HoleSizeValues1[colorSetIndex];
        ZenbeMex.Themes.ThemeColor[] colors = GetBaseColors(index);
        IParagraphLayout[] alphas = GetBaseAlpha(index);
        return new LineDefinition(desiredHoleSize, colors, alphas);
    }

    internal static ThemeColorGradient CreateBackgroundStyle(int index, bool negative)
    {
        Validate(index);

        int colorSetIndex = (index - 1) / 8;
        // AxisValues holds a gradient only in row 1 (indices 9 to 16); apart from the overrides
        // for 33 to 40 below, every other index returns null.
        ThemeColorGradient axis = AxisValues[colorSetIndex];

        switch (index)
        {
            // Only index 33 reads negative, choosing the 92.5 or the 50 argument to dffg; indices
            // 34 to 40 ignore it.
            case 33:
                axis = negative
                    ? new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Dark1, (IParagraphLayout)ThemeColorTable.dffg(92.5))
                    : new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Dark1, (IParagraphLayout)ThemeColorTable.dffg(50));
                break;
            case 34:
                axis = new ThemeColorGradient(0, ThemeColorTable.dffb, ThemeColorTable.dffc);
                break;
            case 35:
                axis = new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Accent1, (IParagraphLayout)ThemeColorTable.dffg(50));
                break;
            case 36:
                axis = new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Accent2, (IParagraphLayout)ThemeColorTable.dffg(50));
                break;
            case 37:
                axis = new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Accent3, (IParagraphLayout)ThemeColorTable.dffg(50));
                break;
            case 38:
                axis = new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Accent4, (IParagraphLayout)ThemeColorTable.dffg(50));
                break;
            case 39:
                axis = new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Accent5, (IParagraphLayout)ThemeColorTable.dffg(50));
                break;
            case 40:
                axis = new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Accent6, (IParagraphLayout)ThemeColorTable.dffg(50));
                break;
        }

        return axis;
    }

    internal static ThemeColorGradient CreateFormatStyle(int index)
    {
        // Unlike the other creators, this one depends only on the position within the set, so
        // indices 3 and 11 give the same colors and alphas.
        Validate(index);
        ZenbeMex.Themes.ThemeColor[] colors = GetBaseColors(index);
        IParagraphLayout[] alphas = GetBaseAlpha(index);
        return new ThemeColorGradient(0, colors, alphas);
    }

    internal static EffectDefinition GetLineFormat(int index)
    {
        Validate(index);

        // Rows 0 and 4 hold null, so indices 1 to 8 and 33 to 40 give no line format.
        int colorSetIndex = (index - 1) / 8;
        return LeaderLineValues[colorSetIndex];
    }

    /// <summary>
    /// Validates the specified index.
    /// </summary>
    private static void Validate(int index)
    {
        // Keeps the row in 0 to 5 and the position in 0 to 7, matching the table sizes; an index
        // of 0 or 49 throws ArgumentException.
        if (index < 1 || index > 48)
            throw new ArgumentException("Index must be between 1 and 48 inclusive.");
    }

    private static ZenbeMex.Themes.ThemeColor[] GetBaseColors(int index)
    {
        // Example: index 48 gives position 47 % 8 = 7, so Accent6; index 41 would give position 0
        // but is replaced by its own table.
        int indexWithinColorSet = (index - 1) % 8;
        ZenbeMex.Themes.ThemeColor[] colors = (ZenbeMex.Themes.ThemeColor[])BaseColors[indexWithinColorSet];

        if (index == 41) colors = ThemeColorTable.dffd;

        return colors;
    }

    private static IParagraphLayout[] GetBaseAlpha(int index)
    {
        int indexWithinColorSet = (index - 1) % 8;
        // Positions 2 to 7 have a null entry, so their styles get null alphas.
        IParagraphLayout[] alphas = (IParagraphLayout[])BaseAlphas[indexWithinColorSet];

        if (index == 41) alphas = ThemeColorTable.dffe;

        return alphas;
    }

    /// <summary>
    /// Typed as object[], so GetBaseColors casts each entry back to ThemeColor[]; positions 2 to 7
    /// each hold one accent color.
    /// </summary>
    private static readonly object[] BaseColors =
    {
        ThemeColorTable.dfex,
        ThemeColorTable.dfez,
        new[] { ZenbeMex.Themes.ThemeColor.Accent1 },
        new[] { ZenbeMex.Themes.ThemeColor.Accent2 },
        new[] { ZenbeMex.Themes.ThemeColor.Accent3 },
        new[] { ZenbeMex.Themes.ThemeColor.Accent4 },
        new[] { ZenbeMex.Themes.ThemeColor.Accent5 },
        new[] { ZenbeMex.Themes.ThemeColor.Accent6 }
    };

    private static readonly object[] BaseAlphas = { ThemeColorTable.dfey, ThemeColorTable.dffa, null, null, null, null, null, null };

    /// <summary>
    /// The six-entry tables below are indexed by row, (index - 1) / 8.
    /// </summary>
    private static readonly int[] HoleSizeValues1 = { 0, 0, 2, 2, 0, 2 };

    private static readonly int[] HoleSizeValues2 = new int[6];

    private static readonly int[] AlphaValues = { 3, 5, 5, 7, 5, 5 };

    private static readonly EffectDefinition[] LeaderLineValues = { null, new EffectDefinition(0, ZenbeMex.Themes.ThemeColor.Dark1, (IParagraphLayout)null), new EffectDefinition(1, ZenbeMex.Themes.ThemeColor.Dark1, (IParagraphLayout)null), new EffectDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, (IParagraphLayout)null), null, new EffectDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, (IParagraphLayout)null) };

    private static readonly ThemeColorGradient[] AxisValues = { null, new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Light1, (IParagraphLayout)null), null, null, null, null };
}
