/*
 * Draws text as a path in three layers: a wide halo outline, a narrower stroke outline, and a fill
 * in either a solid colour or a supplied brush. One ApplyStyle overload or the other sets the
 * colours and widths, and the choice of overload also decides which fill is used. The measure
 * methods report where the path's drawing begins, pushed out by the halo width.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class HaloTextPainter : ITextDrawer
{
	protected Color FillColor;
	protected Color StrokeColor;
	protected Color HaloColor;
	protected int StrokeWidth;
	protected int HaloSpread;
	protected Brush FillBrush;
	protected bool UseSolidFill;

	/// <summary>
	/// By default the halo pen is 2 + 2 = 4 wide and the stroke pen 2, and a solid fill is used
	/// until a brush is applied.
	/// </summary>
	public HaloTextPainter()
	{
		StrokeWidth = 2;
		HaloSpread = 2;
		FillBrush = null;
		UseSolidFill = true;
	}

	/// <summary>
	/// The offsetx argument becomes the stroke width and offsety the extra halo spread, whatever
	/// the parameter names suggest.
	/// </summary>
	public void ApplyStyle(Color blockcolor, Color shadowcolor, Color outershadowcolor, int offsetx, int offsety)
	{
		this.FillColor = blockcolor;
		UseSolidFill = true;
		this.StrokeColor = shadowcolor;
		this.HaloColor = outershadowcolor;
		this.StrokeWidth = offsetx;
		this.HaloSpread = offsety;
	}

	public void ApplyStyle(Brush brush, Color shadowcolor, Color outershadowcolor, int offsetx, int offsety)
	{
		// The brush is kept and used for filling but is never disposed here, so whoever passes it
		// keeps ownership.
		this.FillBrush = brush;
		UseSolidFill = false;
		this.StrokeColor = shadowcolor;
		this.HaloColor = outershadowcolor;
		this.StrokeWidth = offsetx;
		this.HaloSpread = offsety;
	}


	public bool DrawTextAt(Canvas g, FontFamily ff, FontStyle fs, int size, string s, Point location, StringFormat stringformat)
	{
		using GraphicsPath path = new GraphicsPath();
		path.AddString(s, ff, (int)fs, size, location, stringformat);

		using OutlinePen backpen = new OutlinePen(HaloColor, StrokeWidth + HaloSpread);
		backpen.SetLineJoin(LineJoin.Round);
		g.DrawPath(backpen, path);

		using OutlinePen frontpen = new OutlinePen(StrokeColor, StrokeWidth);
		frontpen.SetLineJoin(LineJoin.Round);
		g.DrawPath(frontpen, path);

		if (UseSolidFill)
		{
			using SolidBrush frontbrush = new SolidBrush(FillColor);
			g.FillPath(frontbrush, path);
		}
		else
		{
			g.FillPath(FillBrush, path);
		}

		return true;
	}

	public bool DrawTextInRect(Canvas g, FontFamily ff, FontStyle fs, int size, string s, Rectangle layoutrect, StringFormat stringformat)
	{
		using GraphicsPath path = new GraphicsPath();
		path.AddString(s, ff, (int)fs, size, layoutrect, stringformat);

		using OutlinePen backpen = new OutlinePen(HaloColor, StrokeWidth + HaloSpread);
		backpen.SetLineJoin(LineJoin.Round);
		g.DrawPath(backpen, path);
		using OutlinePen frontpen = new OutlinePen(StrokeColor, StrokeWidth);
		frontpen.SetLineJoin(LineJoin.Round);
		g.DrawPath(frontpen, path);

		if (UseSolidFill)
		{
			using SolidBrush frontbrush = new SolidBrush(FillColor);
			g.FillPath(frontbrush, path);
		}
		else
		{
			g.FillPath(FillBrush, path);
		}

		return true;
	}

	public bool MeasureTextAt(Canvas g, FontFamily ff, FontStyle fs, int size, string s, Point location,
		StringFormat stringformat, ref float adjustx, ref float adjusty)
	{
		using GraphicsPath path = new GraphicsPath();
		path.AddString(s, ff, (int)fs, size, location, stringformat);
		adjustx = location.X;
		adjusty = location.Y;

		float x = 0;
		float y = 0;

		if (!GraphicsPathUnits.ConvertPathMin(g, path, ref adjustx, ref adjusty))
			return false;

		// Converts the full halo width, stroke plus spread, into x; the same amount then shifts
		// both coordinates.
		if (!GraphicsPathUnits.ConvertUnits(g, StrokeWidth + HaloSpread, 0, ref x, ref y))
			return false;

		adjustx = adjustx + x;
		adjusty = adjusty + x;

		return true;
	}

	public bool MeasureTextInRect(Canvas g, FontFamily ff, FontStyle fs, int size, string s, Rectangle layoutrect, StringFormat stringformat, ref float adjustx, ref float adjusty)
	{
		using GraphicsPath path = new GraphicsPath();
		path.AddString(s, ff, (int)fs, size, layoutrect, stringformat);
		// Unlike MeasureTextAt, the values start from the rectangle's size rather than a location
		// before the path conversion adjusts them.
		adjustx = layoutrect.Width;
		adjusty = layoutrect.Height;

		float x = 0;
		float y = 0;

		if (!GraphicsPathUnits.ConvertPathMin(g, path, ref adjustx, ref adjusty))
			return false;

		if (!GraphicsPathUnits.ConvertUnits(g, StrokeWidth + HaloSpread, 0, ref x, ref y))
			return false;

		adjustx = adjustx + x;
		adjusty = adjusty + x;

		return true;
	}
}
