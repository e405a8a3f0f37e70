/*
 * Picks a colour preset for a chart serializer by the context's style index. The presets come from
 * a static table filled once in the static constructor.
 */
using ZenbeMex.Themes;

/// <summary>
/// Describes a mapping between built-in formatting combinations and their default colors.
/// </summary>
internal sealed class ThemeColorStyles : BaseSerializer
{
    private static readonly SlotArray mPresets;

    #region Constructors

    internal ThemeColorStyles
            (ChartContext4 titleArgs)
            : base(titleArgs)
    {
        // The style index selects a slot of mPresets; the static constructor fills slots 1, 33 and
        // 41.
        SetPreset(mPresets[titleArgs.GetStyleIndex()]);
    }

    static ThemeColorStyles()
    {
        mPresets = new SlotArray();
        mPresets[1] = new ColorPresetEntry(
                new ThemeColorGradient(0, ThemeColor.Text1, ThemeColorTable.FromPercent(75d), 0d),
                new LineDefinition(0, ThemeColor.Background1, null), null);
        mPresets[33] = new ColorPresetEntry(
                new ThemeColorGradient(0, ThemeColor.Dark1, ThemeColorTable.FromPercent(75d), 0d),
                new LineDefinition(0, ThemeColor.Light1, null), null);

        // Slot 41 has no gradient, only a line in Dark1.
        mPresets[41] = new ColorPresetEntry(
                null, new LineDefinition(0,
                    ThemeColor.Dark1, null),
                null);
    }
    #endregion
}
