/*
 * Serializable pen settings that default to flat caps, miter joins, dash offset 1, miter limit 10
 * and width 0. Clone copies every field and calls Clone on the brush rather than sharing it; a
 * null brush stays null.
 */
using System.Drawing.Drawing2D;

[Configuration(FormatKind.Serializable)]
internal sealed class PenStyle
{
	[DefaultConstructor]
	public PenStyle()
	{
		Brush = new ScaledValues();
		LineCap = LineCap.Flat;
		LineJoin = LineJoin.Miter;
		DashOffset = 1d;
		MiterLimit = 10f;
	}

	[Serialized]
	public ScaledValues Brush { get; set; }

	[Serialized]
	public LineCap LineCap { get; set; }

	[Serialized]
	public LineJoin LineJoin { get; set; }

	[Serialized]
	public float Width { get; set; }

	[Serialized]
	public double DashOffset { get; set; }

	[Serialized]
	public float MiterLimit { get; set; }

	public PenStyle Clone()
	{
		return new PenStyle
		{
			Brush = Brush == null ? null : Brush.Clone(),
			LineCap = LineCap,
			LineJoin = LineJoin,
			Width = Width,
			DashOffset = DashOffset,
			MiterLimit = MiterLimit
		};
	}
}
