/*
 * Applies the preset that the context's doof() value selects from a shared static table. The
 * static constructor fills only slot 1 of that table, with a background line entry.
 */
using ZenbeMex.Themes;
internal sealed class BackgroundThemeStyle : BaseSerializer {
    private static readonly SlotArray presets;
    internal BackgroundThemeStyle(ChartContext4 context) : base(context) {
        enmn(presets[context.doof()]);
    }
    static BackgroundThemeStyle() {
        presets = new SlotArray();
        presets[1] = new ColorPresetEntry(null, new LineDefinition(0, ThemeColor.Background1, new InvertibleAlphaBrush()), null);
    }
}
