/*
 * Two static preset tables hold colors at slots 1, 33, 35 and 41 and differ only at slot 35, where
 * the default table tints Dark1 by 25.0 and the alternate one uses plain Dark1. The constructor
 * picks the table with UsesAlternatePalette and reads the slot at ico.GetIndex(); any other index
 * gets whatever SlotArray holds for an unset slot.
 */
using ZenbeMex.Themes;

internal sealed class ThemeColorSelector : BaseSerializer
{
    private static readonly SlotArray defaultPresets = new SlotArray();
    private static readonly SlotArray alternatePresets = new SlotArray();

    static ThemeColorSelector()
    {
        defaultPresets[1] = new ColorPresetEntry(new ThemeColorGradient(0, ThemeColor.Text1, null));
        defaultPresets[33] = new ColorPresetEntry(new ThemeColorGradient(0, ThemeColor.Dark1, null));
        defaultPresets[35] = new ColorPresetEntry(new ThemeColorGradient(0, ThemeColor.Dark1, ThemeColorTable.GetTint(25.0)));
        defaultPresets[41] = new ColorPresetEntry(new ThemeColorGradient(0, ThemeColor.Light1, null));

        alternatePresets[1] = new ColorPresetEntry(new ThemeColorGradient(0, ThemeColor.Text1, null));
        alternatePresets[33] = new ColorPresetEntry(new ThemeColorGradient(0, ThemeColor.Dark1, null));
        alternatePresets[35] = new ColorPresetEntry(new ThemeColorGradient(0, ThemeColor.Dark1, null));
        alternatePresets[41] = new ColorPresetEntry(new ThemeColorGradient(0, ThemeColor.Light1, null));
    }

    internal ThemeColorSelector(ChartContext4 ico)
        : base(ico)
    {
        SetColor(UsesAlternatePalette() ? alternatePresets[ico.GetIndex()] : defaultPresets[ico.GetIndex()]);
    }
}
