/*
 * Wraps a HatchBrush so it can be passed around as a Brush and as a BrushProvider, and adds a
 * stored width. Style and colours are read straight from the inner brush. The width is kept only
 * in this object and is never applied to the hatch.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GradientCapableBrush : Brush, BrushProvider
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HatchBrush hatchBrush;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float width = 1f;

	public GradientCapableBrush(HatchStyle style, Color foreColor)
	{
		hatchBrush = new HatchBrush(style, foreColor);
	}

	public GradientCapableBrush(HatchStyle style, Color foreColor, Color backColor)
	{
		hatchBrush = new HatchBrush(style, foreColor, backColor);
	}

	public HatchStyle GetHatchStyle()
	{
		return hatchBrush.HatchStyle;
	}

	public Color GetForeColor()
	{
		return hatchBrush.ForegroundColor;
	}

	public Color GetBackColor()
	{
		return hatchBrush.BackgroundColor;
	}

	public float GetWidth()
	{
		return width;
	}

	public void SetWidth(float value)
	{
		width = value;
	}

	/// <summary>
	/// The clone copies style and both colours but not the width, which resets to 1.
	/// </summary>
	public override object Clone()
	{
		return new GradientCapableBrush(GetHatchStyle(), GetForeColor(), GetBackColor());
	}

	/// <summary>
	/// The inner brush is released whatever the value of disposing, so after disposal the brush
	/// from GetBrush is also unusable.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		hatchBrush.Dispose();
	}

	public Brush GetBrush()
	{
		return hatchBrush;
	}
}
