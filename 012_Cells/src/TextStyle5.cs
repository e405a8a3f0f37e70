/*
 * Composes layered text drawing from up to three ITextDrawer painters: a primary painter, a
 * shadow, glow or inner-shadow painter drawn at an offset, and an outline painter drawn at the
 * same offset. Setter methods build a configured renderer or brush and install it. Two switches
 * gate the extra layers: SetSmoothing for the shadow and SetAntialias for the outline. Drawing
 * paints the shifted layers first, so the primary text lands on top, and measuring compares the
 * primary extent with the shifted shadow extent.
 */
using System.Drawing;
using System.Drawing.Imaging;

internal sealed class TextStyle5 : IGraphicsCanvas
{
	protected ITextDrawer primaryPaint;

	protected ITextDrawer shadowPaint;

	protected ITextDrawer highlightPaint;

	protected ITextDrawer outlinePaint;

	protected Point offset;

	protected Color shadowColor;

	protected Bitmap backgroundBitmap;

	protected bool useShadow;

	protected bool useGlow;

	protected bool useOutline;

	protected int blurRadius;

	protected bool useInnerShadow;

	/// <summary>
	/// Starts with no painters, a black shadow colour, all effects off and a blurRadius of 2, so
	/// drawing paints only a primary painter once one is set.
	/// </summary>
	public TextStyle5()
	{
		primaryPaint = null;
		shadowPaint = null;
		highlightPaint = null;
		backgroundBitmap = null;
		shadowColor = Color.FromArgb(0, 0, 0);
		useShadow = false;
		useGlow = false;
		blurRadius = 2;
	}

	/// <summary>
	/// Replaces only the primary painter; any outline painter set before stays in place.
	/// </summary>
	public void FillGradient(Color textColor, Color outlineColor, int thickness)
	{
		OutlinedTextRenderer renderer = new OutlinedTextRenderer();
		renderer.SetColorOutline(textColor, outlineColor, thickness);
		primaryPaint = renderer;
	}

	public void FillBrushGradient(Brush textBrush, Color outlineColor, int thickness)
	{
		OutlinedTextRenderer renderer = new OutlinedTextRenderer();
		renderer.SetBrushOutline(textBrush, outlineColor, thickness);
		primaryPaint = renderer;
	}

	/// <summary>
	/// Sets both the primary painter and the outline painter with the same colours and thickness;
	/// the outline is drawn only after SetAntialias(true).
	/// </summary>
	public void DrawGradient(Color textColor, Color outlineColor, int thickness)
	{
		TextPathRenderer pathRenderer = new TextPathRenderer();
		pathRenderer.SetStyle(textColor, outlineColor, thickness);
		primaryPaint = pathRenderer;
		OutlinedTextPainter outlinePainter = new OutlinedTextPainter();
		outlinePainter.ConfigureSolid(textColor, outlineColor, thickness);
		outlinePaint = outlinePainter;
	}

	public void DrawBrushGradient(Brush textBrush, Color outlineColor, int thickness)
	{
		TextPathRenderer pathRenderer = new TextPathRenderer();
		pathRenderer.SetStyle(textBrush, outlineColor, thickness);
		primaryPaint = pathRenderer;
		OutlinedTextPainter outlinePainter = new OutlinedTextPainter();
		outlinePainter.ConfigureBrush(textBrush, outlineColor, thickness);
		outlinePaint = outlinePainter;
	}

	/// <summary>
	/// The halo painter takes the inner and outer colours with their own thicknesses.
	/// </summary>
	public void FillTriGradient(Color textColor, Color innerColor, Color outerColor, int innerThickness, int outerThickness)
	{
		HaloTextPainter haloPainter = new HaloTextPainter();
		haloPainter.ApplyStyle(textColor, innerColor, outerColor, innerThickness, outerThickness);
		primaryPaint = haloPainter;
	}

	public void FillBrushTriGradient(Brush textBrush, Color innerColor, Color outerColor, int innerThickness, int outerThickness)
	{
		HaloTextPainter haloPainter = new HaloTextPainter();
		haloPainter.ApplyStyle(textBrush, innerColor, outerColor, innerThickness, outerThickness);
		primaryPaint = haloPainter;
	}

	public void DrawBitmap(Bitmap bitmap)
	{
		backgroundBitmap = bitmap;
	}

	public void FillPoint(Color color, int width, int height)
	{
		// Creates a new 32-bit ARGB bitmap of the given size, fills it with the colour, and
		// disposes the brush and graphics once it is filled.
		backgroundBitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
		Graphics graphics = Graphics.FromImage(backgroundBitmap);
		SolidBrush solidBrush = new SolidBrush(color);
		graphics.FillRectangle(solidBrush, 0, 0, backgroundBitmap.Width, backgroundBitmap.Height);
		solidBrush.Dispose();
		graphics.Dispose();
	}

	/// <summary>
	/// Drops the shadow and highlight painters only; the primary and outline painters keep drawing.
	/// </summary>
	public void Clear()
	{
		highlightPaint = null;
		shadowPaint = null;
	}

	/// <summary>
	/// Gates the shadow painter in both drawing and measuring.
	/// </summary>
	public void SetSmoothing(bool enabled)
	{
		useShadow = enabled;
	}

	/// <summary>
	/// Gates the outline painter, which only DrawTextAt uses.
	/// </summary>
	public void SetAntialias(bool enabled)
	{
		useOutline = enabled;
	}

	public void FillAt(Color color, int thickness, Point shadowOffset)
	{
		TextPathRenderer shadowRenderer = new TextPathRenderer();
		// The shadow renderer has a fully transparent fill and an outline in the given colour. The
		// highlight renderer below has an opaque white fill and no outline.
		shadowRenderer.SetStyle(Color.FromArgb(0, 0, 0, 0), color, thickness);
		shadowColor = color;
		TextPathRenderer highlightRenderer = new TextPathRenderer();
		highlightRenderer.SetStyle(Color.FromArgb(255, 255, 255), Color.FromArgb(0, 0, 0, 0), 0);
		highlightPaint = highlightRenderer;
		offset = shadowOffset;
		shadowPaint = shadowRenderer;
		useGlow = false;
	}

	public void SetGlow(Color color, int thickness, Point glowOffset)
	{
		GlowBrush glowBrush = new GlowBrush();
		glowBrush.amfk(Color.FromArgb(0, 0, 0, 0), color, thickness, true);
		shadowColor = color;
		GlowBrush highlightBrush = new GlowBrush();
		// The highlight keeps the glow colour's alpha but uses white; blurRadius follows the
		// thickness.
		highlightBrush.amfk(Color.FromArgb(color.A, 255, 255, 255), Color.FromArgb(0, 0, 0, 0), 0, true);
		highlightPaint = highlightBrush;
		offset = glowOffset;
		shadowPaint = glowBrush;
		useGlow = true;
		useInnerShadow = false;
		blurRadius = thickness;
	}

	public void SetInnerShadow(Color color, int thickness, Point shadowOffset)
	{
		InnerGlowBrush innerBrush = new InnerGlowBrush();
		// The offset is passed into both brushes as well as stored for the shifted drawing.
		innerBrush.bphv(color, color, thickness, shadowOffset.X, shadowOffset.Y);
		shadowColor = color;
		InnerGlowBrush highlightBrush = new InnerGlowBrush();
		highlightBrush.bphv(Color.FromArgb(color.A, 255, 255, 255), Color.FromArgb(0, 0, 0, 0), 0, shadowOffset.X, shadowOffset.Y);
		highlightPaint = highlightBrush;
		offset = shadowOffset;
		shadowPaint = innerBrush;
		useInnerShadow = true;
		useGlow = false;
		blurRadius = thickness;
	}

	/// <summary>
	/// Order is shadow, then outline, then primary, each later layer on top. The outline is shifted
	/// by the same offset as the shadow. The result is the primary painter's, so it is false
	/// without a primary painter even if a shadow was drawn.
	/// </summary>
	public bool DrawTextAt(Canvas canvas, FontFamily fontFamily, FontStyle fontStyle, int fontSize, string text, Point location, StringFormat format)
	{
		if (useShadow && shadowPaint != null)
		{
			shadowPaint.DrawTextAt(canvas, fontFamily, fontStyle, fontSize, text, new Point(location.X + offset.X, location.Y + offset.Y), format);
		}
		if (useOutline && outlinePaint != null)
		{
			outlinePaint.DrawTextAt(canvas, fontFamily, fontStyle, fontSize, text, new Point(location.X + offset.X, location.Y + offset.Y), format);
		}
		return primaryPaint != null && primaryPaint.DrawTextAt(canvas, fontFamily, fontStyle, fontSize, text, location, format);
	}

	/// <summary>
	/// No outline pass here; the shadow rectangle is shifted by the offset and keeps its size.
	/// </summary>
	public bool DrawTextInRect(Canvas canvas, FontFamily fontFamily, FontStyle fontStyle, int fontSize, string text, Rectangle bounds, StringFormat format)
	{
		if (useShadow && shadowPaint != null)
		{
			shadowPaint.DrawTextInRect(canvas, fontFamily, fontStyle, fontSize, text, new Rectangle(bounds.X + offset.X, bounds.Y + offset.Y, bounds.Width, bounds.Height), format);
		}
		return primaryPaint != null && primaryPaint.DrawTextInRect(canvas, fontFamily, fontStyle, fontSize, text, bounds, format);
	}

	/// <summary>
	/// The primary painter is called without a null check. The shadow is measured at the unshifted
	/// location, and the offset converted by ConvertUnits is then added; if conversion fails, the
	/// offset is left out. A failed measurement returns false and leaves width and height
	/// untouched.
	/// </summary>
	public bool MeasureTextAt(Canvas canvas, FontFamily fontFamily, FontStyle fontStyle, int fontSize, string text, Point location, StringFormat format, ref float width, ref float height)
	{
		float num = 0f;
		float num2 = 0f;
		if (!primaryPaint.MeasureTextAt(canvas, fontFamily, fontStyle, fontSize, text, location, format, ref num, ref num2))
		{
			return false;
		}
		float num3 = 0f;
		float num4 = 0f;
		if (useShadow && shadowPaint != null)
		{
			if (shadowPaint.MeasureTextAt(canvas, fontFamily, fontStyle, fontSize, text, location, format, ref num3, ref num4))
			{
				float avalue = 0f;
				float avalue2 = 0f;
				if (GraphicsPathUnits.ConvertUnits(canvas, offset.X, offset.Y, ref avalue, ref avalue2))
				{
					num3 += avalue;
					num4 += avalue2;
				}
			}
			else
			{
				return false;
			}
		}
		// Not a per-axis maximum: with primary 100x20 and shadow 98x23, 100 > 98 selects the
		// primary 100x20 pair.
		if (num > num3 || num2 > num4)
		{
			width = num;
			height = num2;
		}
		else
		{
			width = num3;
			height = num4;
		}
		return true;
	}

	/// <summary>
	/// Same rule as MeasureTextAt; the rectangle is measured unshifted and only the converted
	/// offset is added.
	/// </summary>
	public bool MeasureTextInRect(Canvas canvas, FontFamily fontFamily, FontStyle fontStyle, int fontSize, string text, Rectangle bounds, StringFormat format, ref float width, ref float height)
	{
		float num = 0f;
		float num2 = 0f;
		if (!primaryPaint.MeasureTextInRect(canvas, fontFamily, fontStyle, fontSize, text, bounds, format, ref num, ref num2))
		{
			return false;
		}
		float num3 = 0f;
		float num4 = 0f;
		if (useShadow && shadowPaint != null)
		{
			if (shadowPaint.MeasureTextInRect(canvas, fontFamily, fontStyle, fontSize, text, bounds, format, ref num3, ref num4))
			{
				float avalue = 0f;
				float avalue2 = 0f;
				if (GraphicsPathUnits.ConvertUnits(canvas, offset.X, offset.Y, ref avalue, ref avalue2))
				{
					num3 += avalue;
					num4 += avalue2;
				}
			}
			else
			{
				return false;
			}
		}
		if (num > num3 || num2 > num4)
		{
			width = num;
			height = num2;
		}
		else
		{
			width = num3;
			height = num4;
		}
		return true;
	}
}
