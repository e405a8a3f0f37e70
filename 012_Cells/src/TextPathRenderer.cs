/*
 * Draws and measures text as a GraphicsPath. The text is stroked with a round-joined outline pen
 * and then filled, using either a solid colour or a caller-supplied brush, whichever the most
 * recent SetStyle chose. The measuring methods obtain the path extent from GraphicsPathUnits and
 * then add the outline width, converted to the same units.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TextPathRenderer : ITextDrawer
{
	#region Fields
	protected Color FillColor;
	protected Color OutlineColor;

	protected int OutlineWidth;
	protected Brush FillBrush;
	protected bool UseSolidFill;
	#endregion

	#region  Construction
	/// <summary>
	/// By default the outline is 2 units wide and solid-colour fill is selected.
	/// </summary>
	public TextPathRenderer()
	{
		OutlineWidth = 2;
		FillBrush = null;
		UseSolidFill = true;
	}
	#endregion

	#region Methods, Public
	public void SetStyle(Color fill, Color outline, int outSize)
	{

		FillColor = fill;
		UseSolidFill = true;
		OutlineColor = outline;
		OutlineWidth = outSize;
	}
	/// <summary>
	/// The brush is used as given and never disposed here, so the caller keeps ownership and must
	/// keep it valid while drawing.
	/// </summary>
	public void SetStyle(Brush fill, Color outline, int outsize)
	{
		FillBrush = fill;
		UseSolidFill = false;
		OutlineColor = outline;
		OutlineWidth = outsize;
	}
	/// <summary>
	/// The outline is drawn first and the fill is painted over it, so the fill covers the inner
	/// half of the stroke. The method always returns true.
	/// </summary>
	public bool DrawTextAt(Canvas graphics, FontFamily fontFamily, FontStyle fontStyle, int emSize, string stringText, Point origin, StringFormat format)
	{
		//Get a path of the string.
		GraphicsPath path = new GraphicsPath();
		path.AddString(stringText, fontFamily, (int)fontStyle, emSize, origin, format);

		//Draw the path.
		OutlinePen p = new OutlinePen(OutlineColor, OutlineWidth);
		p.SetLineJoin(System.Drawing.Drawing2D.LineJoin.Round);
		graphics.DrawPath(p, path);
		p.Dispose();
		if (UseSolidFill)
		{
			// The temporary solid brush is created and disposed on each call.
			SolidBrush s = new SolidBrush(FillColor);
			graphics.FillPath(s, path);
			s.Dispose();
		}
		else
		{
			graphics.FillPath(FillBrush, path);
		}
		path.Dispose();
		return true;
	}
	public bool DrawTextInRect(Canvas graphics, FontFamily fontFamily, FontStyle fontStyle, int emSize, string stringText, Rectangle origin, StringFormat format)
	{
		//Get a path of the string.
		GraphicsPath path = new GraphicsPath();
		path.AddString(stringText, fontFamily, (int)fontStyle, emSize, origin, format);

		//Draw the path.
		OutlinePen p = new OutlinePen(OutlineColor, OutlineWidth);
		p.SetLineJoin(System.Drawing.Drawing2D.LineJoin.Round);
		graphics.DrawPath(p, path);
		p.Dispose();
		if (UseSolidFill)
		{
			SolidBrush s = new SolidBrush(FillColor);
			graphics.FillPath(s, path);
			s.Dispose();
		}
		else
		{
			graphics.FillPath(FillBrush, path);
		}
		path.Dispose();
		return true;
	}
	public bool MeasureTextAt(Canvas graphics, FontFamily fontFamily, FontStyle fontStyle, int emSize, string stringText, Point origin, StringFormat format, ref float width, ref float height)
	{
		//Get a path of the string.
		GraphicsPath path = new GraphicsPath();
		path.AddString(stringText, fontFamily, (int)fontStyle, emSize, origin, format);
		// The ref outputs are seeded with the origin coordinates before ConvertPathMin updates
		// them. On failure the method returns false, leaving in them whatever that call left.
		width = origin.X;
		height = origin.Y;

		bool pathOk = GraphicsPathUnits.ConvertPathMin(graphics, path, ref width, ref height);
		path.Dispose();
		if (!pathOk)
		{
			return false;
		}
		float width1 = 0;
		float height1 = 0;
		// Only the converted width of the outline pen is used. For example, if ConvertUnits yields
		// 2.5, a 40 by 12 measurement becomes 42.5 by 14.5.
		if (!GraphicsPathUnits.ConvertUnits(graphics, (float)OutlineWidth, 0, ref width1, ref height1))
		{
			return false;
		}
		width = width + width1;
		height = height + width1;

		return true;
	}
	public bool MeasureTextInRect(Canvas graphics, FontFamily fontFamily, FontStyle fontStyle, int emSize, string stringText, Rectangle origin, StringFormat format, ref float width, ref float height)
	{
		//Get a path of the string.
		GraphicsPath path = new GraphicsPath();
		path.AddString(stringText, fontFamily, (int)fontStyle, emSize, origin, format);
		// Unlike MeasureTextAt, the outputs are seeded with the rectangle's width and height
		// rather than its position.
		width = origin.Width;
		height = origin.Height;

		bool pathOk = GraphicsPathUnits.ConvertPathMin(graphics, path, ref width, ref height);
		path.Dispose();
		if (!pathOk)
		{
			return false;
		}
		float width1 = 0;
		float height1 = 0;
		if (!GraphicsPathUnits.ConvertUnits(graphics, (float)OutlineWidth, 0, ref width1, ref height1))
		{
			return false;
		}
		width = width + width1;
		height = height + width1;
		return true;
	}
	#endregion
}
