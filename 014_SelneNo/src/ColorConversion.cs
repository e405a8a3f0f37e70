/*
 * Converts between ArgbColor and System.Drawing.Color, mapping empty ArgbColor values to
 * Color.Empty instead of converting them through their ARGB integer.
 */
#pragma warning disable
using System.Drawing;

static class ColorConversion
	{
	public static Color ToColor(ArgbColor color)
		{
		if (color.IsEmpty())
			{
			return Color.Empty;
			}
		return Color.FromArgb(color.ToArgb());
		}

	public static Color[] ToColors(ArgbColor[] colors)
		{
		Color[] array = new Color[colors.Length];
		// The result has the same length as the input, element for element.
		for (int i = 0; i < array.Length; i++)
			{
			array[i] = colors[i].IsEmpty() ? Color.Empty : Color.FromArgb(colors[i].ToArgb());
			}
		return array;
		}

	/// <summary>
	/// No empty check here, so Color.Empty is converted through its ARGB value 0.
	/// </summary>
	public static ArgbColor ToArgbValue(Color color)
		{
		return new ArgbColor(color.ToArgb());
		}
	}
