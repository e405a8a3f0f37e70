/*
 * Builds one shared preset table in the static constructor, keyed by chart style id. Each instance
 * applies the entry for its context's style id when constructed. Entries hold a gradient, a line
 * definition, or both, built from theme colours and shade percentages.
 */
using ZenbeMex.Themes;

internal sealed class ThemeColorStyle : BaseSerializer
{
    private static readonly SlotArray Presets;

    internal ThemeColorStyle(ChartContext4 context) : base(context)
    {
        ApplyPreset(Presets[context.GetStyleId()]);
    }

    static ThemeColorStyle()
    {
        Presets = new SlotArray();
        Presets[1] = new ColorPresetEntry(new ThemeColorGradient(0, ThemeColor.Text1, ThemeColorTable.Shade(75d)));
        Presets[33] = new ColorPresetEntry(
            new ThemeColorGradient(0, ThemeColor.Dark1, ThemeColorTable.Shade(75d)),
            new LineDefinition(0, ThemeColor.Dark1, ThemeColorTable.Shade(20d)),
            (EffectDefinition)null);
        // Adds one entry per accent colour, at ids counting up from 35. Each entry pairs the dark
        // gradient with a line in that accent colour.
        for (int i = 0; i < ThemeColorTable.AccentColors.Length; i++)
        {
            Presets[35 + i] = new ColorPresetEntry(
                new ThemeColorGradient(0, ThemeColor.Dark1, ThemeColorTable.Shade(75d)),
                new LineDefinition(0, ThemeColorTable.AccentColors[i], ThemeColorTable.Shade(20d)),
                (EffectDefinition)null);
        }
        Presets[41] = new ColorPresetEntry(new LineDefinition(0, ThemeColor.Dark1, ThemeColorTable.Shade(95d)));
    }
}
