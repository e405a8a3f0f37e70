/// <summary>
/// Preset style entries (fill, line and effect references) selected by style index.
/// </summary>
internal sealed class BuiltInStyle : BaseSerializer
{
	/// <summary>
	/// Sparse table keyed by style index, with only 1–3, 9–11, 17–19, 25–27, 33–35 and 41–43
	/// filled; the constructor picks its entry by context.doof().
	/// </summary>
	private static readonly SlotArray presets;

	internal BuiltInStyle(ChartContext4 context) : base(context)
	{
		enmn(presets[context.doof()]);
	}

	static BuiltInStyle()
	{
		presets = new SlotArray();

		// The entries come in groups of three. Within a group, the second entry differs from the
		// first only in using dfff(5.0) instead of dfff(25.0) for the line, and the third uses
		// dfew instead of Dark1 as the line color.
		presets[1] = new ColorPresetEntry(
			new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Text1, null),
			new LineDefinition(0, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(25.0)),
			null);

		presets[2] = new ColorPresetEntry(
			new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Text1, null),
			new LineDefinition(0, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(5.0)),
			null);

		presets[3] = new ColorPresetEntry(
			new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Text1, null),
			new LineDefinition(0, ThemeColorTable.dfew, ThemeColorTable.dfff(25.0)),
			null);

		// Entries 9–11 repeat entries 1–3 and add an effect of kind 0 in Dark1.
		presets[9] = new ColorPresetEntry(
			new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Text1, null),
			new LineDefinition(0, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(25.0)),
			new EffectDefinition(0, ZenbeMex.Themes.ThemeColor.Dark1, null));

		presets[10] = new ColorPresetEntry(
			new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Text1, null),
			new LineDefinition(0, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(5.0)),
			new EffectDefinition(0, ZenbeMex.Themes.ThemeColor.Dark1, null));

		presets[11] = new ColorPresetEntry(
			new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Text1, null),
			new LineDefinition(0, ThemeColorTable.dfew, ThemeColorTable.dfff(25.0)),
			new EffectDefinition(0, ZenbeMex.Themes.ThemeColor.Dark1, null));

		// From entry 17 on, there is no gradient, the line kind is 2 and the effect kind is 1.
		presets[17] = new ColorPresetEntry(
			null,
			new LineDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(25.0)),
			new EffectDefinition(1, ZenbeMex.Themes.ThemeColor.Dark1, null));

		presets[18] = new ColorPresetEntry(
			null,
			new LineDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(5.0)),
			new EffectDefinition(1, ZenbeMex.Themes.ThemeColor.Dark1, null));

		presets[19] = new ColorPresetEntry(
			null,
			new LineDefinition(2, ThemeColorTable.dfew, ThemeColorTable.dfff(25.0)),
			new EffectDefinition(1, ZenbeMex.Themes.ThemeColor.Dark1, null));

		// Entries 25–27 are the same as 17–19 except that the effect kind is 2.
		presets[25] = new ColorPresetEntry(
			null,
			new LineDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(25.0)),
			new EffectDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, null));

		presets[26] = new ColorPresetEntry(
			null,
			new LineDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(5.0)),
			new EffectDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, null));

		presets[27] = new ColorPresetEntry(
			null,
			new LineDefinition(2, ThemeColorTable.dfew, ThemeColorTable.dfff(25.0)),
			new EffectDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, null));

		// In 33–35 the gradient uses Dark1 and the line uses Light1 with no dfff value; 35 instead
		// applies dfew with dfff(25.0) to the gradient.
		presets[33] = new ColorPresetEntry(
			new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Dark1, null),
			new LineDefinition(0, ZenbeMex.Themes.ThemeColor.Light1, null),
			null);

		// This entry is identical to entry 33.
		presets[34] = new ColorPresetEntry(
			new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Dark1, null),
			new LineDefinition(0, ZenbeMex.Themes.ThemeColor.Light1, null),
			null);

		presets[35] = new ColorPresetEntry(
			new ThemeColorGradient(0, ThemeColorTable.dfew, ThemeColorTable.dfff(25.0)),
			new LineDefinition(0, ZenbeMex.Themes.ThemeColor.Light1, null),
			null);

		// Entry 41 is identical to entry 25, and 43 is identical to 27.
		presets[41] = new ColorPresetEntry(
			null,
			new LineDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(25.0)),
			new EffectDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, null));

		// Unlike entry 26, the line here is Light1 with no dfff value.
		presets[42] = new ColorPresetEntry(
			null,
			new LineDefinition(2, ZenbeMex.Themes.ThemeColor.Light1, null),
			new EffectDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, null));

		presets[43] = new ColorPresetEntry(
			null,
			new LineDefinition(2, ThemeColorTable.dfew, ThemeColorTable.dfff(25.0)),
			new EffectDefinition(2, ZenbeMex.Themes.ThemeColor.Dark1, null));
	}
}
