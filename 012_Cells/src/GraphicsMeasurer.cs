/*
 * Answers text, font and region measurement calls by forwarding them to a System.Drawing Graphics.
 * That Graphics is either created over a 1×1 bitmap or supplied by the caller. Setting the page
 * unit or transform changes that shared Graphics, so the change affects every later measurement.
 * Dispose releases the Graphics and, when one was created, the bitmap.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GraphicsMeasurer : FontMetrics2, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Bitmap bitmap;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Graphics graphics;
	public GraphicsUnit PageUnit
	{
		get
		{
			return graphics.PageUnit;
		}
		set
		{
			graphics.PageUnit = value;
		}
	}

	public Matrix Transform
	{
		get
		{
			return graphics.Transform;
		}
		set
		{
			graphics.Transform = value;
		}
	}

	public RectangleF GetBounds(Region region)
	{
		return region.GetBounds(graphics);
	}

	public bool IsEmpty(Region region)
	{
		return region.IsEmpty(graphics);
	}

	public float GetHeight(Font font)
	{
		return font.GetHeight(graphics);
	}

	public Region[] MeasureCharacterRanges(string text, Font font, RectangleF layoutRect, StringFormat format)
	{
		return graphics.MeasureCharacterRanges(text, font, layoutRect, format);
	}

	public SizeF MeasureStringSize(string text, Font font)
	{
		return graphics.MeasureString(text, font);
	}

	public SizeF MeasureStringInBox(string text, Font font, SizeF layoutArea)
	{
		return graphics.MeasureString(text, font, layoutArea);
	}

	public SizeF MeasureStringWidth(string text, Font font, int width)
	{
		return graphics.MeasureString(text, font, width);
	}

	public SizeF MeasureStringAtPoint(string text, Font font, PointF origin, StringFormat format)
	{
		return graphics.MeasureString(text, font, origin, format);
	}

	public SizeF MeasureStringFormatted(string text, Font font, SizeF layoutArea, StringFormat format)
	{
		return graphics.MeasureString(text, font, layoutArea, format);
	}

	public SizeF MeasureStringFormattedWidth(string text, Font font, int width, StringFormat format)
	{
		return graphics.MeasureString(text, font, width, format);
	}

	public SizeF MeasureStringLines(string text, Font font, SizeF layoutArea, StringFormat format, out int charactersFitted, out int linesFilled)
	{
		return graphics.MeasureString(text, font, layoutArea, format, out charactersFitted, out linesFilled);
	}

	public float GetLineSpacing(Font font)
	{
		return 0f;
	}

	public float GetEmHeight(Font font)
	{
		return 0f;
	}

	internal GraphicsMeasurer()
	{
		// Graphics.FromImage needs an image to draw on, and measuring needs no pixels, so a
		// single-pixel bitmap is enough.
		bitmap = new Bitmap(1, 1);
		graphics = Graphics.FromImage(bitmap);
	}

	/// <summary>
	/// No bitmap is created here, but Dispose still disposes the supplied Graphics, so the measurer
	/// takes ownership of it.
	/// </summary>
	internal GraphicsMeasurer(Graphics surface)
	{
		graphics = surface;
	}

	public void Dispose()
	{
		// Each field is set to null after disposal, so a second Dispose call does nothing.
		if (graphics != null)
		{
			graphics.Dispose();
			graphics = null;
		}
		if (bitmap != null)
		{
			bitmap.Dispose();
			bitmap = null;
		}
	}
}
