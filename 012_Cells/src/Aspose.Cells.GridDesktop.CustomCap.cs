/*
 * Extends a GDI+ custom line cap so the fill and outline paths given at construction can be read
 * back, and so a clone keeps the stroke join and stroke caps.
 */
using System.Diagnostics;
using System.Drawing.Drawing2D;

sealed class CustomCap : CustomLineCap
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GraphicsPath fillPath;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GraphicsPath strokePath;
	public CustomCap(GraphicsPath fillPath, GraphicsPath strokePath, LineCap baseCap, float baseInset) : base(fillPath, strokePath, baseCap, baseInset)
	{
		if (fillPath != null)
		{
			this.fillPath = fillPath;
		}
		if (strokePath != null)
		{
			this.strokePath = strokePath;
		}
	}
	/// <summary>
	/// Declared with new, so this runs only through a CustomCap reference. Caps and join are copied
	/// because the constructor does not take them, and the clone refers to the same GraphicsPath
	/// objects.
	/// </summary>
	public new object Clone()
	{
		LineCap startCap;
		LineCap endCap;
		this.GetStrokeCaps(out startCap, out endCap);
		CustomCap cap = new CustomCap(this.fillPath, this.strokePath, base.BaseCap, base.BaseInset)
		{
			StrokeJoin = base.StrokeJoin
		};
		cap.SetStrokeCaps(startCap, endCap);
		return cap;
	}
	public GraphicsPath GetFillPath()
	{
		return this.fillPath;
	}
	public GraphicsPath GetOutlinePath()
	{
		return this.strokePath;
	}
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
	}
}
