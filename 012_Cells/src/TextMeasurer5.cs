/*
 * Measures text and regions for an image graphics owner through a Graphics bound to a private 1x1
 * bitmap. Before each measurement the owner's page unit and scale, and for GetBounds also its
 * transform, are copied onto that Graphics, so results match the owner's coordinate system.
 * IsEmpty copies nothing and uses whatever settings are left. Dispose releases the Graphics and
 * the bitmap.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TextMeasurer5 : FontMetrics2, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private ImageFileGraphics owner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Graphics measureGraphics;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Bitmap bitmap;

	internal TextMeasurer5(ImageFileGraphics graphics)
	{
		owner = graphics;
		// The bitmap only gives Graphics.FromImage a surface; nothing is drawn to it, so one pixel
		// is enough.
		bitmap = new Bitmap(1, 1);
		measureGraphics = Graphics.FromImage(bitmap);
	}
	public GraphicsUnit PageUnit
	{
		get
		{
			return measureGraphics.PageUnit;
		}
		// A value set here lasts only until the next measuring call other than IsEmpty, which
		// overwrites it with the owner's unit.
		set
		{
			measureGraphics.PageUnit = value;
		}
	}
	public Matrix Transform
	{
		get
		{
			return measureGraphics.Transform;
		}
		// Overwritten by the owner's transform on the next GetBounds call; the string measurements
		// leave it untouched.
		set
		{
			measureGraphics.Transform = value;
		}
	}
	public RectangleF GetBounds(Region region)
	{
		measureGraphics.Transform = owner.GetTransform();
		measureGraphics.PageUnit = owner.GetPageUnit();
		measureGraphics.PageScale = owner.GetPageScale();
		return region.GetBounds(measureGraphics);
	}
	public float GetHeight(Font font)
	{
		measureGraphics.PageUnit = owner.GetPageUnit();
		measureGraphics.PageScale = owner.GetPageScale();
		return font.GetHeight(measureGraphics);
	}
	public bool IsEmpty(Region region)
	{
		return region.IsEmpty(measureGraphics);
	}
	public Region[] MeasureCharacterRanges(string text, Font font, RectangleF layoutRect, StringFormat format)
	{
		measureGraphics.PageUnit = owner.GetPageUnit();
		measureGraphics.PageScale = owner.GetPageScale();
		return measureGraphics.MeasureCharacterRanges(text, font, layoutRect, format);
	}
	public SizeF MeasureStringSize(string text, Font font)
	{
		measureGraphics.PageUnit = owner.GetPageUnit();
		measureGraphics.PageScale = owner.GetPageScale();
		return measureGraphics.MeasureString(text, font);
	}
	public SizeF MeasureStringInBox(string text, Font font, SizeF layoutArea)
	{
		measureGraphics.PageUnit = owner.GetPageUnit();
		measureGraphics.PageScale = owner.GetPageScale();
		// GenericTypographic leaves out the extra padding that the default MeasureString layout
		// adds, so this size is tighter than MeasureStringSize for the same text.
		return measureGraphics.MeasureString(text, font, layoutArea, StringFormat.GenericTypographic);
	}
	public SizeF MeasureStringWidth(string text, Font font, int width)
	{
		measureGraphics.PageUnit = owner.GetPageUnit();
		measureGraphics.PageScale = owner.GetPageScale();
		return measureGraphics.MeasureString(text, font, width);
	}
	public SizeF MeasureStringAtPoint(string text, Font font, PointF origin, StringFormat format)
	{
		measureGraphics.PageUnit = owner.GetPageUnit();
		measureGraphics.PageScale = owner.GetPageScale();
		return measureGraphics.MeasureString(text, font, origin, format);
	}
	public SizeF MeasureStringFormatted(string text, Font font, SizeF layoutArea, StringFormat format)
	{
		measureGraphics.PageUnit = owner.GetPageUnit();
		measureGraphics.PageScale = owner.GetPageScale();
		return measureGraphics.MeasureString(text, font, layoutArea, format);
	}
	public SizeF MeasureStringFormattedWidth(string text, Font font, int width, StringFormat format)
	{
		measureGraphics.PageUnit = owner.GetPageUnit();
		measureGraphics.PageScale = owner.GetPageScale();
		return measureGraphics.MeasureString(text, font, width, format);
	}
	public SizeF MeasureStringLines(string text, Font font, SizeF layoutArea, StringFormat format, out int charactersFitted, out int linesFilled)
	{
		measureGraphics.PageUnit = owner.GetPageUnit();
		measureGraphics.PageScale = owner.GetPageScale();
		return measureGraphics.MeasureString(text, font, layoutArea, format, out charactersFitted, out linesFilled);
	}
	/// <summary>
	/// Null or empty text returns a zero size without building a layout; otherwise the owner lays
	/// the text out in the given box, and its X and Y offsets are converted back to logical lengths
	/// as width and height.
	/// </summary>
	public SizeF MeasureWrappedString(string text, Font font, float x, float y, float width, float height, StringFormat format)
	{
		if (string.IsNullOrEmpty(text))
		{
			return new SizeF(0f, 0f);
		}
		LayoutContext context = new LayoutContext();
		TextLineLayout layout = owner.BuildTextLayout(context, text, font, null, x, y, width, height, format);
		return new SizeF(owner.ToLogicalLength(layout.OffsetX), owner.ToLogicalLength(layout.OffsetY));
	}
	public float GetLineSpacing(Font font)
	{
		return 0f;
	}
	public float GetEmHeight(Font font)
	{
		return 0f;
	}
	[ToggleAttribute(true)]
	public void Dispose()
	{
		// The Graphics is disposed before the bitmap it was created from.
		measureGraphics.Dispose();
		bitmap.Dispose();
	}
}
