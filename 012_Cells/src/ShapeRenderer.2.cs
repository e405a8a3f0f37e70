/*
 * Draws a shape on a Canvas with GDI+ paths: an outline, a filled background, and, for text-art
 * shapes, text scaled into the shape's bounds. Outline and fill both return early when bfkx is a
 * Descriptor whose IsClosed is true. Otherwise they build a path from bfkx, pass it to bssi.bfla,
 * and keep the state from lpx so that the last lpn call can take it back. DrawContent uses the
 * text-art route when bfki.alan() is true.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

internal sealed class ShapeRenderer : ShapeBase3
{
	internal override void DrawFillPath(Canvas canvas, float x, float y, float width, float height)
	{
		if (this.bssi.bfkx is Descriptor && ((Descriptor)this.bssi.bfkx).IsClosed())
		{
			return;
		}
		RectangleF rect = new RectangleF (x, y, width, height);
		GraphicsPath graphicsPath = this.CreatePath(rect, 1);
		this.bssi.bfla(graphicsPath);
		GraphicsState gstate = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, true);
		OutlinePen brush = BrushTransforms.CreatePen(this.bssi.bfmk());
		// Pens of width 2 or more also get high-quality smoothing.
		if (this.bssi.bfmk().bckf() >= 2f)
		{
			canvas.lpn(SmoothingMode.HighQuality, true);
		}
		canvas.lpn(brush, graphicsPath);
		canvas.lpn(gstate);
	}

	internal override void DrawBackground(Canvas canvas, float x, float y, float width, float height)
	{
		if (this.bssi.bfkx is Descriptor && ((Descriptor)this.bssi.bfkx).IsClosed())
		{
			return;
		}
		RectangleF rect = new RectangleF (x, y, width, height);
		// bsso is true only while the background is built and drawn, and both exits clear it.
		this.bsso = true;
		GraphicsPath graphicsPath = this.CreatePath(rect, 2);
		if (graphicsPath == null)
		{
			this.bsso = false;
			return;
		}
		GraphicsState gstate = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, true);
		// The value read here before TryAdjustAngle is written back when a transform was applied
		// and TryAdjustAngle returned true.
		float shadowBlur = this.bssi.bfmj().xgt().ahcl().bbpd();
		bool flag = this.TryAdjustAngle(this.bssi);
		this.bssi.bfla(graphicsPath);
		// With no image from akyy().mcp(), a default path brush fills the shape and is then
		// disposed; otherwise DrawImageFill draws the fill.
		if (this.bssi.bfki.akyy().mcp() == null)
		{
			Brush fillBrush = BrushTransforms.CreateDefaultPathBrush(this.bssi.bfmj(), graphicsPath);
			canvas.lpn(fillBrush, graphicsPath);
			fillBrush.Dispose();
		}
		else
		{
			this.DrawImageFill(canvas, x, y, width, height);
		}
		if (this.transformApplied && flag)
		{
			this.bssi.bfmj().xgt().ahcl().bbpa(shadowBlur);
		}
		canvas.lpn(gstate);
		this.bsso = false;
	}

	internal override GraphicsPath CreatePath(RectangleF rect)
	{
		GraphicsPath graphicsPath = this.CreatePath(rect, 0);
		return graphicsPath;
	}

	internal GraphicsPath CreatePath(RectangleF rect, int type)
	{
		// type 1 sets the first flag and type 2 the second, and the override passes 0, which sets
		// neither.
		GraphicsPath graphicsPath = this.bssi.bfkx.BuildPathInBounds(rect, type == 1, type == 2);
		return graphicsPath;
	}

	internal override void DrawContent()
	{
		if (this.bssi.bfki.alan())
		{
			this.DrawTextArt();
			return;
		}
		base.DrawContent();
	}

	private void DrawTextArt()
	{
		Descriptor descriptor = this.bssi.bfkx as Descriptor;
		int rotation = this.bssi.bflv().bgyz();
		FontFamily fontFamily = new System.Drawing.FontFamily (this.bssi.bflv().bgyv());
		FontStyle fontStyle = FontStyle.Regular;
		TextPathRenderer renderer = new TextPathRenderer();
		renderer.SetStyle(this.bssi.bfmj().xgs(), this.bssi.bfmk().bcjy(), (int)this.bssi.bfmk().bckf());
		StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
		// Stretch anchoring on both axes clears line limit and black-box fitting, while no
		// anchoring on both axes with rno() true clears NoClip.
		if (this.bssi.bfki.alds() == AnchorMode.Stretch && this.bssi.bfki.aldr() == AnchorMode.Stretch)
		{
			stringFormat.FormatFlags &= ~StringFormatFlags.LineLimit;
			stringFormat.FormatFlags &= ~StringFormatFlags.FitBlackBox;
		}
		else
		{
			if (this.bssi.bfki.alds() == AnchorMode.None && this.bssi.bfki.aldr() == AnchorMode.None && this.bssi.rno())
			{
				stringFormat.FormatFlags &= ~StringFormatFlags.NoClip;
			}
		}
		if (!this.bssi.bfku)
		{
			stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
		}
		if (this.bssi.bfnr() && this.bssi.bfmz().Length > 1)
		{
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.LineAlignment = StringAlignment.Near;
		}
		if (this.bssi.bfnr())
		{
			stringFormat.FormatFlags &= ~StringFormatFlags.LineLimit;
		}
		float num = 0;
		float num2 = 0;
		// Nothing is drawn unless MeasureTextAt returns true. The num and num2 it fills become the
		// divisors that fit the text to bfmi: text 50 wide in a 200-wide box is scaled by 4.
		if (renderer.MeasureTextAt(this.bsse, fontFamily, fontStyle, rotation, this.bssi.bfmz(), new Point (0, 0), stringFormat, ref num, ref num2))
		{
			GraphicsState textState = this.bsse.lpx();
			float num3 = this.bssi.bfmi().Width / num;
			float num4 = this.bssi.bfmi().Height / num2;
			this.bsse.lpn(num3, num4, MatrixOrder.Append);
			if (descriptor.Transform != null)
			{
				// Spacing is read as degrees and converted to radians, so 90 gives about 1.5708.
				float angle = (float)((double)descriptor.Spacing * 3.1415926535897931 / 180.0);
				this.bsse.lpn(angle, MatrixOrder.Append);
				this.bsse.lpn(descriptor.Transform, MatrixOrder.Append);
			}
			// When bsum() is true, the text is drawn once more first, offset by bstz and bsua in
			// bstw's colour.
			if (this.bssi.bflu().bsum())
			{
				GraphicsState gstate = this.bsse.lpx();
				Hit hit = this.bssi.bflu();
				this.bsse.lpo((float)hit.bstz(), (float)hit.bsua(), MatrixOrder.Append);
				// bsty is scaled to an alpha from 0 to 255, so 0.5 gives 127 after truncation.
				int alpha = (int)(255.0 * hit.bsty());
				Color color = hit.bstw();
				byte red = color.R;
				color = hit.bstw();
				byte green = color.G;
				color = hit.bstw();
				SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb (alpha, (int)red, (int)green, (int)color.B));
				renderer.SetStyle(brush, hit.bstw(), (int)this.bssi.bfmk().bckf());
				renderer.DrawTextAt(this.bsse, fontFamily, fontStyle, rotation, this.bssi.bfmz(), new Point (0, 0), stringFormat);
				this.bsse.lpn(gstate);
				brush.Dispose();
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(this.bssi.bfmi());
			Brush brush2 = BrushTransforms.CreateDefaultPathBrush(this.bssi.bfmj(), graphicsPath);
			renderer.SetStyle(brush2, this.bssi.bfmk().bcjy(), (int)this.bssi.bfmk().bckf());
			renderer.DrawTextAt(this.bsse, fontFamily, fontStyle, rotation, this.bssi.bfmz(), new Point (0, 0), stringFormat);
			brush2.Dispose();
			graphicsPath.Dispose();
			this.bsse.lpn(textState);
		}
		fontFamily.Dispose();
		stringFormat.Dispose();
	}
}
