/// <summary>
/// Picks a color preset for a chart element from one of two static tables, chosen by enmx() and
/// indexed by context.doof(), and passes it to enmn. The tables are filled once in the static
/// constructor. The default table has entries at 1 and 41, and the alternate table at 1, 33 and 41.
/// </summary>
internal sealed class ThemeColorStyle2 : BaseSerializer
{
    private static readonly SlotArray defaultStyles =
        new SlotArray();

    private static readonly SlotArray alternateStyles =
        new SlotArray();

    internal ThemeColorStyle2(ChartContext4 context)
        : base(context)
    {
        enmn(enmx() ? alternateStyles[context.doof()] : defaultStyles[context.doof()]);
    }

    static ThemeColorStyle2()
    {
        defaultStyles[1] =
                new ColorPresetEntry(new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Text1, ThemeColorTable.dfff(50d)));
        defaultStyles[41] =
            new ColorPresetEntry(new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Text1, ThemeColorTable.dfff(90d)));
        alternateStyles[1] =
            new ColorPresetEntry(new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Text1, ThemeColorTable.dfff(50d)));
        alternateStyles[33] =
            new ColorPresetEntry(new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(50d)));
        alternateStyles[41] =
            new ColorPresetEntry(new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(90d)));
    }
}
