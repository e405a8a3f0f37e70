/*
 * Subclasses CustomLineCap to keep its own references to the fill and stroke paths it was built
 * from, so callers can read them back and build a copy with the same base cap, inset, join and
 * stroke caps.
 */
using System.Drawing.Drawing2D;

internal sealed class PathLineCap : CustomLineCap
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private GraphicsPath fillPath;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private GraphicsPath strokePath;

	public PathLineCap(GraphicsPath fillPath, GraphicsPath strokePath, LineCap baseCap, float baseInset)
		: base(fillPath, strokePath, baseCap, baseInset)
	{
		// A null argument leaves its field null, so the matching getter returns null.
		if (fillPath != null)
		{
			this.fillPath = fillPath;
		}
		if (strokePath != null)
		{
			this.strokePath = strokePath;
		}
	}

	public object CopyCap()
	{
		LineCap endCap;
		LineCap baseCap;
		// The copy's fields point to the same GraphicsPath objects as this cap's fields.
		PathLineCap obj = new PathLineCap(fillPath, strokePath, base.BaseCap, base.BaseInset)
		{
			StrokeJoin = base.StrokeJoin
		};
		// The constructor takes no start or end stroke caps, so they are copied in a separate
		// step.
		GetStrokeCaps(out baseCap, out endCap);
		obj.SetStrokeCaps(baseCap, endCap);
		return obj;
	}

	public GraphicsPath GetFillPath()
	{
		PathLineCap obj = this;
		checked
		{
			return obj.fillPath;
		}
	}

	public GraphicsPath GetStrokePath()
	{
		PathLineCap obj = this;
		checked
		{
			return obj.strokePath;
		}
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
	}
}
