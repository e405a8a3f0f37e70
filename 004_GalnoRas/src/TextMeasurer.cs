/*
 * Measures text with GDI+ MeasureString on a temporary 100 x 256 bitmap, optionally upper-casing
 * the text first. The SizeF result is truncated to a Size, and null or empty text gives 0 x 0.
 */
using System.Drawing;

internal static class TextMeasurer {
	public static Size MeasureText(string text, Font font)
	{
		return MeasureText(text, font, false);
	}

	public static Size MeasureText(string text, Font font, bool upperCase)
	{
		if (!string.IsNullOrEmpty(text))
		{
			using (Bitmap bitmap = new Bitmap(100, 256))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				string measured = (upperCase ? text.ToUpper() : text);
				return graphics.MeasureString(measured, font).ToSize();
			}
		}
		return new Size(0, 0);
	}
}
