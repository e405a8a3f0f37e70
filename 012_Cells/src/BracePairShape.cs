/*
 * Renders a brace-pair shape onto Canvas3 and then lays out and draws its text. Render reads the
 * shape's first adjustment, or a default, and builds a ShapeGeometry3 from it. It draws the
 * outline and fill, then calls RenderText, all inside one saved canvas state. RenderText shrinks
 * the text box by a thickness derived from the adjustment and the line width before drawing the
 * label.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BracePairShape : ShapeBase2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] Vertices;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] SegmentInfo;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] ConnectionPoints;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] SegmentTypes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Guide[] Guides;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustments = new int[] { 1800 };
	internal BracePairShape(Canvas canvas, float x, float y, ElementContext context) : base(canvas, x, y, context)
	{
	}

	internal override void Render()
	{
		int left = (int)RenderContext.GetLeft();
		int top = (int)RenderContext.GetTop();
		int width = (int)RenderContext.GetWidth();
		int height = (int)RenderContext.GetHeight();
		RectangleF bounds = new RectangleF(left, top, width, height);
		// Restored at the very end, after RenderText, so the antialias setting and the text
		// drawing's changes do not outlive this call.
		var state = Canvas3.SaveState();
		Canvas3.SetSmoothing(SmoothingMode.AntiAlias, true);
		var adjustValue = 0;
		// Uses the shape's first adjustment when it has one, otherwise 1800.
		if (RenderContext.Shape.Adjustments.Count > 0)
		{
			adjustValue = Convert.ToInt32(((ShapeAdjustment)RenderContext.Shape.Adjustments[0]).GetValue());
			adjustments = new int[] { adjustValue };
		}
		else
		{
			adjustments = new int[] { 1800 };
		}
		// The adjustment is interpreted against the 21600 by 21600 extent given here.
		ShapeGeometry3 geometry = new ShapeGeometry3(Vertices, SegmentInfo, SegmentTypes, adjustments,
			Guides, 21600, 21600, int.MinValue, int.MinValue, ConnectionPoints);
		// An empty fill is set to white before its color is read, so ShapeDrawing receives white
		// rather than an empty color.
		if (RenderContext.GetFill().IsEmpty())
		{
			RenderContext.GetFill().SetColor(Color.White);
		}
		ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.BracePair
			, left, top, width, height,
			RenderContext.GetLine().GetColor(), RenderContext.GetLine().GetWidth(),
			RenderContext.GetFill().GetColor(), geometry);
		drawing.SetRotation((float)RenderContext.GetRotation());
		drawing.Draw(Canvas3, RenderContext, bounds);
		RenderText();
		Canvas3.RestoreState(state);
	}
	/// <summary>
	/// Computes the text box from the context's text bounds, adjusts it for the brace thickness,
	/// line width and alignment margins, and then draws the label unless the text is "none".
	/// </summary>
	internal override void RenderText()
	{
		Canvas3.Reset();
		float adjust = 0;
		float width = 0;
		float height = 0;
		float inset = 0;
		var textBounds = RenderContext.GetTextBounds();
		adjust = 0;
		var size = RenderContext.GetTextBounds();
		width = size.Width;
		size = RenderContext.GetTextBounds();
		height = size.Height;
		if (RenderContext.Shape.Adjustments.Count > 0)
		{
			adjust = Convert.ToSingle(((ShapeAdjustment)RenderContext.Shape.Adjustments[0]).GetValue());
		}
		else
		{
			// With no adjustment on the shape, the text layout assumes 1736.
			adjust = 1736;
		}

		// Thickness scales the adjustment by the shorter side over 21600; for a 200 by 100 box
		// with adjust 1800 it is 1800 * 100 / 21600 = 8.33.
		var thickness = adjust * (width >= height ? height : width) / 21600;
		if (!RenderContext.GetLine().IsNone())
		{
			// Applied only when a line is drawn. The line width counts 16 times; with the 8.33
			// thickness and width 1, the box is inflated by -12.17 horizontally and -8 vertically.
			textBounds.Inflate(-(thickness + RenderContext.GetLine().GetWidth() * 16) / 2, -RenderContext.GetLine().GetWidth() * 16 / 2);

		}
		inset = CanvasPainter.DivideByFour(RenderContext.GetFont().Size);
		// The font-derived inset is applied only when the relevant margin is Auto. Right or
		// distributed alignment moves the left edge right by the inset; left or justified
		// alignment narrows the width by it.
		if (RenderContext.GetHorizontalAlignment() == AutoFitMode.Right || RenderContext.GetHorizontalAlignment() == AutoFitMode.Distributed)
		{
			if (RenderContext.GetTextFrame().GetLeftMode() == MarginMode.Auto)
			{
				textBounds.X += inset;
			}
		}
		else if (RenderContext.GetHorizontalAlignment() == AutoFitMode.Left || RenderContext.GetHorizontalAlignment() == AutoFitMode.Justify)
		{
			if (RenderContext.GetTextFrame().GetRightMode() == MarginMode.Auto)
			{
				textBounds.Width -= inset;
			}
		}

		// Checked after Canvas3.Reset, so the reset still happens when nothing is drawn.
		if (RenderContext.GetText().Equals("none"))
		{
			return;
		}
		CanvasPainter.DrawLabel(Canvas3, RenderContext, textBounds, RenderContext.GetText(), RenderContext.GetTextOptions(), RenderContext.GetFont(),
			RenderContext.GetTextColor(), RenderContext.GetHorizontalAlignment(), RenderContext.GetVerticalAlignment());
	}
}
