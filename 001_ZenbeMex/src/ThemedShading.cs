/// <summary>
/// Sets a color format's target at construction from one of two static tables indexed by the chart
/// context's slot index, with UseAlternatePalette choosing the table. The static constructor fills
/// slots 1 and 41 in the default table with Text1 tints of 50 and 90. The alternate table gets a
/// Text1 tint of 50 at slot 1 and Dark1 tints of 50 and 90 at slots 33 and 41.
/// </summary>
internal sealed class ThemedShading : ColorFormat
{
	private static readonly SlotTable2 DefaultTints;

	private static readonly SlotTable2 AlternateTints;

	internal ThemedShading(ChartContext context)
		: base(context)
	{
		SetTarget(UseAlternatePalette() ? AlternateTints[context.GetSlotIndex()] : DefaultTints[context.GetSlotIndex()]);
	}

	static ThemedShading()
	{
		DefaultTints = new SlotTable2();
		AlternateTints = new SlotTable2();
		DefaultTints[1] = new TargetHolder(new ThemeColorTint(0, ZenbeMex.Themes.ThemeColor.Text1, (IPathHolder)ChartColorPalettes.MakeTint(50.0)));
		DefaultTints[41] = new TargetHolder(new ThemeColorTint(0, ZenbeMex.Themes.ThemeColor.Text1, (IPathHolder)ChartColorPalettes.MakeTint(90.0)));
		AlternateTints[1] = new TargetHolder(new ThemeColorTint(0, ZenbeMex.Themes.ThemeColor.Text1, (IPathHolder)ChartColorPalettes.MakeTint(50.0)));
		AlternateTints[33] = new TargetHolder(new ThemeColorTint(0, ZenbeMex.Themes.ThemeColor.Dark1, (IPathHolder)ChartColorPalettes.MakeTint(50.0)));
		AlternateTints[41] = new TargetHolder(new ThemeColorTint(0, ZenbeMex.Themes.ThemeColor.Dark1, (IPathHolder)ChartColorPalettes.MakeTint(90.0)));
	}
}
