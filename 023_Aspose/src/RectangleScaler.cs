/*
 * Resizes the sink's rectangle by two ratios taken from a ScaleContext2 and keeps its location
 * unchanged.
 */
using System.Drawing;

internal sealed class RectangleScaler : WriterBase
{
	protected override void Scale(ReadContext context, ValueSink sink)
	{
		ScaleContext2 scale = (ScaleContext2) context;
		Rectangle bounds = sink.ldi();
		float width = bounds.Width;
		bounds = sink.ldi();
		float height = bounds.Height;
		ValueSink target = sink;
		bounds = sink.ldi();
		// Adding 0.5 before the int cast rounds halves upward for non-negative sizes: a width of
		// 101 with d()=1 and v()=2 gives 50.5 + 0.5, which becomes 51.
		target.v(new Rectangle(bounds.Location, new Size((int) (width * scale.d() / scale.v() + 0.5), (int) (height * scale.c() / scale.t() + 0.5))));
		sink.ldc();
	}
}
