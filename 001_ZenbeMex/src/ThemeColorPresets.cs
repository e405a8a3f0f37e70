/// <summary>
/// The constructor picks a preset color entry from a static slot table using the context's index
/// and passes it to the base class. The table fills slots 1 and 33, a run starting at 35 with one
/// entry per theme color in the list, and slot 41. Slot 41 is built with argument 95, where every
/// other slot uses 20.
/// </summary>
internal sealed class ThemeColorPresets : BaseSerializer {
	private static readonly SlotArray presets;

	internal ThemeColorPresets(ChartContext4 context) : base(context) => enmn(ThemeColorPresets.presets[context.doof()]);

	static ThemeColorPresets ()
	{
		ThemeColorPresets.presets = new SlotArray();
		ThemeColorPresets.presets[1] = new ColorPresetEntry(new LineDefinition(0, ZenbeMex.Themes.ThemeColor.Background1, ThemeColorTable.dfff(20.0)));
		ThemeColorPresets.presets[33] = new ColorPresetEntry(new LineDefinition(0, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(20.0)));
		for (int i = 0; i < ThemeColorTable.dfew.Length; i++)
		{
			// The run starts at slot 35 and has one slot per color, so six colors fill 35 to 40. A
			// longer list would reach slot 41, and the assignment that follows would overwrite it.
			ThemeColorPresets.presets[35 + i] = new ColorPresetEntry(new LineDefinition(0, ThemeColorTable.dfew[i], ThemeColorTable.dfff(20.0)));
		}
		ThemeColorPresets.presets[41] = new ColorPresetEntry(new LineDefinition(0, ZenbeMex.Themes.ThemeColor.Dark1, ThemeColorTable.dfff(95.0)));
	}
}
