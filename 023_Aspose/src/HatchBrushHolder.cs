/*
 * Wraps one System.Drawing HatchBrush behind the BrushProvider interface. CreateBrush hands out
 * the held instance itself, so Dispose on the holder also disposes the brush callers received.
 * Clone builds an independent holder around HatchBrush.Clone, and equality and hashing delegate to
 * the wrapped brush.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class HatchBrushHolder : BrushProvider
{
	HatchBrush brush;

	public HatchBrushHolder(HatchStyle style, Color color)
	{
		brush = new HatchBrush(style, color);
	}

	public HatchBrushHolder(HatchStyle style, Color color, Color color2)
	{
		brush = new HatchBrush(style, color, color2);
	}

	private HatchBrushHolder() { }

	public Color GetBackColor() => brush.BackgroundColor;

	public Color GetForeColor() => brush.ForegroundColor;

	public HatchStyle GetHatchStyle() => brush.HatchStyle;

	public override Brush CreateBrush() => brush;

	public override object Clone()
		=> new HatchBrushHolder() { brush = (HatchBrush)brush.Clone() };

	public override void Dispose() => brush.Dispose();

	bool EqualsBrush(HatchBrushHolder other) => object.Equals(brush, other.brush);

	public override bool Equals(object o)
		=> o != null && (ReferenceEquals(this, o) || (o is HatchBrushHolder && EqualsBrush((HatchBrushHolder)o)));

	/// <summary>
	/// brush can be null only on an instance from the private constructor before its initializer
	/// runs.
	/// </summary>
	public override int GetHashCode() => brush == null ? 0 : brush.GetHashCode();
}
