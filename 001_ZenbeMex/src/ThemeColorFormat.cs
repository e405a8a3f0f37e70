/// <summary>
/// Picks a color preset from a static table keyed by options.bmer() and hands it to the base method
/// bshs during construction. The table is filled once in the static constructor and shared by all
/// instances.
/// </summary>
internal sealed class ThemeColorFormat : ColorStyleBase
{
	private static readonly ThemePresetTable presets;

	internal ThemeColorFormat(RenderOptions options)
		: base(options)
	{
		bshs(presets[options.bmer()]);
	}

	/// <summary>
	/// Slot 41 is written after the loop over avey, so it ends up holding the 95.0 preset even if
	/// the loop also reaches index 41.
	/// </summary>
	static ThemeColorFormat()
	{
		presets = new ThemePresetTable();
		presets[1] = new ThemeColorPreset((ThemeReference)null, (ThemeBinding)null, (ThemeFormat)null);
		presets[33] = new ThemeColorPreset(new ThemeBinding(0, ZenbeMex.Themes.ThemeColor.Dark1, (ColorConverter)ThemeColorHelper.avfh(20.0)));
		for (int i = 0; i < ThemeColorHelper.avey.Length; i++)
		{
			presets[35 + i] = new ThemeColorPreset(new ThemeBinding(0, ThemeColorHelper.avey[i], (ColorConverter)ThemeColorHelper.avfh(20.0)));
		}
		presets[41] = new ThemeColorPreset(new ThemeBinding(0, ZenbeMex.Themes.ThemeColor.Dark1, (ColorConverter)ThemeColorHelper.avfh(95.0)));
	}
}
