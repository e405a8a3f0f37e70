/*
 * Static tables of six entries each: theme accent colors, tint or shade stops built from
 * percentages, and blank arrays. DefaultColors and SecondaryColors refer to the same array object
 * as AccentColors, and EmptyColors refers to BlankColors, so writing an element through one name
 * changes it for the others.
 */
using ZenbeMex.Themes;

internal static class ChartColorPalettes
{
	internal static readonly ThemeColor[] AccentColors = new ThemeColor[6]
	{
		ThemeColor.Accent1,
		ThemeColor.Accent2,
		ThemeColor.Accent3,
		ThemeColor.Accent4,
		ThemeColor.Accent5,
		ThemeColor.Accent6
	};

	internal static readonly ThemeColor[] BlankColors = new ThemeColor[6];

	internal static readonly IPathHolder[] LightnessStops = new IPathHolder[6]
	{
		MakeTint(88.5),
		MakeTint(55.0),
		MakeTint(78.0),
		MakeTint(92.5),
		MakeTint(70.0),
		MakeTint(30.0)
	};

	internal static readonly ThemeColor[] DefaultColors = AccentColors;

	internal static readonly IPathHolder[] ScratchStops = new IPathHolder[6];

	internal static readonly ThemeColor[] SecondaryColors = AccentColors;

	internal static readonly IPathHolder[] DarkenStops = new IPathHolder[6]
	{
		MakeShade(50.0),
		MakeShade(50.0),
		MakeShade(50.0),
		MakeShade(50.0),
		MakeShade(50.0),
		MakeShade(50.0)
	};

	internal static readonly ThemeColor[] EmptyColors = BlankColors;

	internal static readonly IPathHolder[] ShadeStops = new IPathHolder[6]
	{
		MakeTint(5.0),
		MakeTint(55.0),
		MakeTint(78.0),
		MakeTint(15.0),
		MakeTint(70.0),
		MakeTint(30.0)
	};

	/// <summary>
	/// Percentages become fractions here, so MakeTint(88.5) stores 0.885, and MakeShade divides the
	/// same way.
	/// </summary>
	internal static PercentTint MakeTint(double percent)
	{
		return new PercentTint(percent / 100.0);
	}

	internal static PercentShade MakeShade(double percent)
	{
		return new PercentShade(percent / 100.0);
	}
}
