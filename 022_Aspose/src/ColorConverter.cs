/*
 * Converts between the packed RgbColor and System.Drawing.Color in both directions; an RgbColor
 * whose aufh() is true becomes Color.Empty, and any other goes through Color.FromArgb on ahfz().
 */
using System.Drawing;
internal static class ColorConverter
{
	public static Color ToDrawingColor(RgbColor value)
	{
		if (!value.aufh())
		{
			return Color.FromArgb(value.ahfz());
		}
		return Color.Empty;
	}

	public static Color[] ToDrawingColors(RgbColor[] array)
	{
		Color[] array2 = new Color[array.Length];
		for (int i = 0; i < array2.Length; i++)
		{
			ref Color val = ref array2[i];
			val = (array[i].aufh() ? Color.Empty : Color.FromArgb(array[i].ahfz()));
		}
		return array2;
	}
	public static RgbColor ToPackedColor(Color color)
	{
		return new RgbColor(color.ToArgb());
	}
}
