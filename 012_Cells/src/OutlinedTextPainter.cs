/*
 * Draws text as a GraphicsPath that is filled with either a solid color or a supplied brush and
 * outlined by pens of widths 1 up to the thickness, using round joins. ConfigureSolid and
 * ConfigureBrush choose the fill and also reset the transform parameters. DrawTextAt first fills a
 * transformed copy of the path, hands the saved canvas state back, and then draws the outlines and
 * the fill in place. DrawTextInRect draws only the outlines and the fill. The measure methods take
 * the path's extent through GraphicsPathUnits and add the outline thickness converted to canvas
 * units.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class OutlinedTextPainter : ITextDrawer
{
	/// <summary>
	/// Fill color used only when useSolid is true.
	/// </summary>
	protected Color startColor;

	protected Color endColor;

	protected int thickness;

	/// <summary>
	/// Used when useSolid is false. Unlike the SolidBrush and pens created per call, this brush is
	/// never disposed by this class.
	/// </summary>
	protected Brush fillBrush;

	protected bool useSolid;

	/// <summary>
	/// The shear, scale and offset fields drive the extra transformed fill in DrawTextAt. Both
	/// configure methods overwrite them, so the setters must be called after configuring.
	/// </summary>
	private float shearX;

	private float shearY;

	private float scaleX;

	private float scaleY;

	private float offsetX;

	private float offsetY;

	public float GetShearX()
	{
		return shearX;
	}

	public void SetShearX(float value)
	{
		shearX = value;
	}

	public float GetShearY()
	{
		return shearY;
	}

	public void SetShearY(float value)
	{
		shearY = value;
	}

	public float GetScaleX()
	{
		return scaleX;
	}

	public void SetScaleX(float value)
	{
		scaleX = value;
	}

	public float GetScaleY()
	{
		return scaleY;
	}

	public void SetScaleY(float value)
	{
		scaleY = value;
	}

	public float GetOffsetX()
	{
		return offsetX;
	}

	public void SetOffsetX(float value)
	{
		offsetX = value;
	}

	public float GetOffsetY()
	{
		return offsetY;
	}

	public void SetOffsetY(float value)
	{
		offsetY = value;
	}

	public void ConfigureSolid(Color fillColor, Color outlineColor, int outlineThickness)
	{
		startColor = fillColor;
		useSolid = true;
		endColor = outlineColor;
		thickness = outlineThickness;
		// The two configure methods differ only in the fill source and the offsets: 130, 88 here
		// and 50, 40 for a brush.
		shearX = -1.5f;
		shearY = 0f;
		scaleX = 1f;
		scaleY = 0.5f;
		offsetX = 130f;
		offsetY = 88f;
	}

	public void ConfigureBrush(Brush brush, Color outlineColor, int outlineThickness)
	{
		fillBrush = brush;
		useSolid = false;
		endColor = outlineColor;
		thickness = outlineThickness;
		shearX = -1.5f;
		shearY = 0f;
		scaleX = 1f;
		scaleY = 0.5f;
		offsetX = 50f;
		offsetY = 40f;
	}

	public bool DrawTextAt(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Point location, StringFormat format)
	{
		using GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddString(text, family, (int)style, size, location, format);
		Matrix matrix = new Matrix();
		// Matrix operations default to prepend order, so a point is translated first, then scaled,
		// then sheared. With the solid settings, (0, 0) goes to (130, 88), then (130, 44), and the
		// shear gives x = 130 − 1.5·44 = 64, so it lands at (64, 44).
		matrix.Shear(shearX, shearY);
		matrix.Scale(scaleX, scaleY);
		matrix.Translate(offsetX, offsetY);
		GraphicsState gstate = canvas.lpx();
		canvas.lpn(matrix);
		if (useSolid)
		{
			using SolidBrush solidBrush = new SolidBrush(startColor);
			canvas.lpn(solidBrush, graphicsPath);
		}
		else
		{
			canvas.lpn(fillBrush, graphicsPath);
		}
		// The state taken from lpx() is handed back after the transformed fill and before the
		// outlines are drawn.
		canvas.lpn(gstate);
		// One stroke per width from 1 to thickness; thickness 3 draws strokes of width 1, 2 and 3,
		// and zero or less draws none.
		for (int i = 1; i <= thickness; i++)
		{
			using OutlinePen pen = new OutlinePen(endColor, i);
			pen.aupl(LineJoin.Round);
			canvas.lpn(pen, graphicsPath);
		}
		// The fill is drawn again after the strokes so it sits on top of them.
		if (useSolid)
		{
			using SolidBrush solidBrush2 = new SolidBrush(startColor);
			canvas.lpn(solidBrush2, graphicsPath);
		}
		else
		{
			canvas.lpn(fillBrush, graphicsPath);
		}
		return true;
	}

	public bool DrawTextInRect(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Rectangle bounds, StringFormat format)
	{
		using GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddString(text, family, (int)style, size, bounds, format);
		for (int i = 1; i <= thickness; i++)
		{
			using OutlinePen pen = new OutlinePen(endColor, i);
			pen.aupl(LineJoin.Round);
			canvas.lpn(pen, graphicsPath);
		}
		if (useSolid)
		{
			using SolidBrush solidBrush = new SolidBrush(startColor);
			canvas.lpn(solidBrush, graphicsPath);
		}
		else
		{
			canvas.lpn(fillBrush, graphicsPath);
		}
		return true;
	}

	public bool MeasureTextAt(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Point location, StringFormat format, ref float x, ref float y)
	{
		using GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddString(text, family, (int)style, size, location, format);
		x = location.X;
		y = location.Y;
		// Starts from the given location; a false result from either conversion is returned as
		// false, with x and y possibly already changed.
		if (!GraphicsPathUnits.ConvertPathMin(canvas, graphicsPath, ref x, ref y))
		{
			return false;
		}
		float extraX = 0f;
		float extraY = 0f;
		if (!GraphicsPathUnits.ConvertUnits(canvas, thickness, 0f, ref extraX, ref extraY))
		{
			return false;
		}
		x += extraX;
		y += extraX;
		return true;
	}

	public bool MeasureTextInRect(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Rectangle bounds, StringFormat format, ref float width, ref float height)
	{
		using GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddString(text, family, (int)style, size, bounds, format);
		width = bounds.Width;
		height = bounds.Height;
		// Starts from the bounds size; a false result from either conversion is returned as false,
		// with width and height possibly already changed.
		if (!GraphicsPathUnits.ConvertPathMin(canvas, graphicsPath, ref width, ref height))
		{
			return false;
		}
		float extraX = 0f;
		float extraY = 0f;
		if (!GraphicsPathUnits.ConvertUnits(canvas, thickness, 0f, ref extraX, ref extraY))
		{
			return false;
		}
		width += extraX;
		height += extraX;
		return true;
	}
}
