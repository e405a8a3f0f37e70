/*
 * Draws a heart shape into the bounds read from the shape data, using static geometry tables. The
 * graphics state is saved before anti-aliasing is turned on and passed back to kmg at the end, so
 * the smoothing change covers only this drawing.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
internal sealed class ShapeRenderer : PathBuilder {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] Vertices;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ushort[] SegmentInfo;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] ConnectionSites;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ieb[] Formulas;
	internal override void Render() {
		int num = (int)this.nph.aedc();
		int num2 = (int)this.nph.aedd();
		int num3 = (int)this.nph.aeda();
		int num4 = (int)this.nph.aedb();
		RectangleF rect = new RectangleF((float)num, (float)num2, (float)num3, (float)num4);
		GraphicsState state = this.npd.ols();
		this.npd.kmg(SmoothingMode.AntiAlias, true);
		fen geometry = new fen(ShapeRenderer.Vertices, ShapeRenderer.SegmentInfo, null, null, ShapeRenderer.Formulas, 21615, 21602, int.MinValue, int.MinValue, ShapeRenderer.ConnectionSites);
		// When aedh().bmzl() is true, its colour is set to white before the shape is built.
		if (this.nph.aedh().bmzl()) {
			this.nph.aedh().bmzi(Color.White);
		}
		dvh shape = new dvh(aqh.Heart, num, num2, num3, num4, this.nph.aedi().cbir(), this.nph.aedi().cbiv(), this.nph.aedh().bmzj(), geometry);
		// The line width from aede() is applied before the shape is drawn into the rectangle.
		shape.appd((float)this.nph.aede());
		shape.appd(this.npd, this.nph, rect);
		this.npd.kmg(state);
	}
}
