/*
 * Holds text, font, bounds and string format behind getter and setter pairs. DrawText converts
 * each value to its System.Drawing form, logs the font's style, italic and bold values at debug
 * level, then draws the text in the converted bounds with the brush it is given.
 */
using Aspose.PSD;
using Aspose.PSD.Extensions;
internal class TextRenderer : BrushItem
{
	private RectangleF bounds;
	private Font font;
	private StringFormat format;
	private string text;
	public RectangleF Bounds()
	{
		return bounds;
	}
	public void Bounds(RectangleF value)
	{
		bounds = value;
	}
	public Font Font()
	{
		return font;
	}
	public void Font(Font value)
	{
		font = value;
	}
	public StringFormat Format()
	{
		return format;
	}
	public void Format(StringFormat value)
	{
		format = value;
	}
	public string Text()
	{
		return text;
	}
	public void Text(string value)
	{
		text = value;
	}
	protected override void DrawText(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
	{
		// Only the converted GDI font is disposed here; the Font held by this object is left as it
		// is.
		using (System.Drawing.Font gdiFont = FontCache.GetFont(Font(), new ResultFactory2(image.avnh)))
		{
			System.Drawing.RectangleF gdiBounds = bounds.ToGdiRectangle();
			System.Drawing.StringFormat gdiFormat = format.ToGdiStringFormat();
			string message = string.Concat(new object[]
			{
				StringTable.DecodeString(2109629222),
				gdiFont.Style,
				StringTable.DecodeString(2109629253),
				gdiFont.Italic,
				StringTable.DecodeString(2109629303),
				gdiFont.Bold
			});
			Logger.ucv(string.Format(message, new object[0]), LogLevel.Debug);
			graphics.DrawString(text, gdiFont, brush, gdiBounds, gdiFormat);
		}
	}
}
