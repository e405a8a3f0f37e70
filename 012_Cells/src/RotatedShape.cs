/*
 * Draws and measures a text label that can be rotated, using an ErrorBarBrush whose fill and
 * border styles the constructor sets to None. MeasureRotated lays out the text, keeps the
 * unrotated size in cachedSize and returns the bounding box of that size turned by aiwz degrees.
 * Paint uses cachedSize to centre the rotated text rectangle, so a measure that sets cachedSize
 * must come before painting; otherwise a rotated label gets an empty rectangle. Refresh reapplies
 * the element's styles and updates aixg.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal sealed class RotatedShape : ShapeBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ErrorBarBrush brush;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Size cachedSize = Size.Empty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool state;

	internal RotatedShape(ChartArea area, object owner, CellKind4 kind, RenderContext2 context)
	{
		brush = new ErrorBarBrush(area, owner, kind, context);
		brush.auww().bcgm(FillStyle4.None);
		brush.GetBorder().aede(FillStyle4.None);
		aixg = new ItemList6();
	}

	internal ErrorBarBrush GetElement()
	{
		return brush;
	}

	public override GridCell2 Presenter()
	{
		return brush;
	}

	/// <summary>
	/// Returns without drawing when aixt() is false, or when the element is on a ValueAxis and
	/// addm().becc() holds.
	/// </summary>
	internal void Paint()
	{
		if (!aixt())
		{
			return;
		}
		if (brush.auwv() is ValueAxis && brush.auwu().addm().becc())
		{
			return;
		}
		Canvas canvas = brush.auwu().rnj();
		// The graphics state taken here is handed back to canvas.lpn after all drawing is done.
		GraphicsState graphicsState = canvas.lpx();
		if (brush.auwu().adcq().akvr().bcgw() && brush.auww().bcgw() && canvas.lqi() != TextRenderingHint.AntiAlias)
		{
			canvas.lpn(TextRenderingHint.AntiAlias, false);
		}
		brush.Measure();
		RectangleF rectangleF = new RectangleF(brush.bebl.X, brush.bebl.Y, brush.bebl.Width, brush.bebl.Height);
		// Rotation applies only for a nonzero aixj when neither aixo nor aixp is set. The origin
		// moves to the centre of bebl, the canvas turns by -aixj, and the rectangle is centred on
		// the origin at cachedSize. Example: a cachedSize of 101 by 20 gives a rectangle at (-50,
		// -10), because the halves use integer division.
		if (aixj() != 0 && !aixo() && !aixp())
		{
			int centerX = brush.bebl.X + brush.bebl.Width / 2;
			int centerY = brush.bebl.Y + brush.bebl.Height / 2;
			rectangleF = new RectangleF(-cachedSize.Width / 2, -cachedSize.Height / 2, cachedSize.Width, cachedSize.Height);
			canvas.lpt(centerX, centerY);
			canvas.lpn((float)(-aixj()));
		}
		brush.auww().asub(rectangleF);
		brush.auwx().cbll(rectangleF);
		if (!aixu())
		{
			string text = aixl();
			// Either style flag upper-cases the text before drawing; MeasureRotated applies the
			// same rule, so the measured text and the drawn text match.
			if (GetElement().GetStyle().yfb() || GetElement().GetStyle().yfc())
			{
				text = text.ToUpper();
			}
			FormattedItem item = brush.GetAlignment() as FormattedItem;
			if (aixo() || aixp())
			{
				TextLayoutHelper.DrawTextInBounds(canvas, rectangleF, text, 255, brush.GetFont(), brush.GetBackColor(), aixm(), aixn(), aixq(), aixr());
			}
			else if (item != null && (TextLayoutEngine3.ContainsCjk(text) || item.GetSecondNumber() > 0.0) && FontCatalog2.awxp().txc(item.GetSecondaryLabel(), brush.GetFont().Style, text))
			{
				// The layout engine is used only when there is a FormattedItem, the text has CJK
				// characters or the item's second number is positive, and the font catalog accepts
				// the secondary label for this font style and text.
				TextAlignmentSettings alignment = new TextAlignmentSettings();
				alignment.HorizontalAlignment(TextLayoutHelper.ToStringAlignment(aixm()));
				alignment.VerticalAlignment(TextLayoutHelper.ToStringAlignment(aixn()));
				ItemList6 styles = new ItemList6();
				styles.CreateStyle(text, brush.GetFont(), brush.GetBackColor(), brush.GetStyle(), RangeMode.Text, item.GetSecondNumber());
				new TextLayoutEngine3(rectangleF, alignment, styles, GetElement().GetFont(), aixw(), GetElement().GetLeftAuto())
				{
					styleSource = item,
					isEnabled = true,
					fontUsageSink = brush.auwu().adfa().bnfe()
				}.Render(canvas, brush.auwu().IsPaused());
			}
			else
			{
				TextLayoutHelper.DrawTextInBounds(canvas, rectangleF, text, 0, brush.GetFont(), brush.GetBackColor(), aixm(), aixn(), aixq(), aixr());
			}
		}
		else if ((aixo() || aixp()) && aixq() != 0)
		{
			// When aixu() holds, aixl() is drawn directly only if aixo or aixp is set and aixq is
			// nonzero; otherwise the runs from aixs() go through the layout engine.
			TextLayoutHelper.DrawTextInBounds(canvas, rectangleF, aixl(), 255, brush.GetFont(), brush.GetBackColor(), aixm(), aixn(), aixq(), aixr());
		}
		else
		{
			TextAlignmentSettings alignment2 = new TextAlignmentSettings();
			alignment2.HorizontalAlignment(TextLayoutHelper.ToStringAlignment(aixm()));
			alignment2.VerticalAlignment(TextLayoutHelper.ToStringAlignment(aixn()));
			new TextLayoutEngine3(rectangleF, alignment2, aixs(), GetElement().GetFont(), aixw(), true)
			{
				styleSource = brush.GetAlignment() as FormattedItem,
				isEnabled = true,
				fontUsageSink = brush.auwu().adfa().bnfe()
			}.Render(canvas, brush.auwu().IsPaused());
		}
		canvas.lpn(graphicsState);
	}

	internal Size MeasureRotated(SizeF available)
	{
		Size result = Size.Empty;
		// Converts aiwz from degrees to radians for the rotated bounding box below.
		double angle = (double)aiwz * 3.1415926535897931 / 180.0;
		DocumentHost host = GetElement().auwu();
		if (!aixu())
		{
			string text = aixl();
			if (GetElement().GetStyle().yfb() || GetElement().GetStyle().yfc())
			{
				text = text.ToUpper();
			}
			FormattedItem item = Presenter().GetAlignment() as FormattedItem;
			if (aixo() || aixp())
			{
				if (aixq() != 0)
				{
					// These early returns measure without rotation and leave cachedSize unchanged.
					return TextLayoutHelper.MeasureTextBoundsF(((ChangeObserver)host).Handler(), text, 255, brush.GetFont(), available, aixm(), aixn(), aixq(), brush.auwu().IsPaused());
				}
			}
			if (item != null && (TextLayoutEngine3.ContainsCjk(text) || item.GetSecondNumber() > 0.0) && FontCatalog2.awxp().txc(item.GetSecondaryLabel(), brush.GetFont().Style, text))
			{
				TextAlignmentSettings alignment = new TextAlignmentSettings();
				alignment.HorizontalAlignment(TextLayoutHelper.ToStringAlignment(aixm()));
				alignment.VerticalAlignment(TextLayoutHelper.ToStringAlignment(aixn()));
				ItemList6 styles = new ItemList6();
				styles.CreateStyle(text, brush.GetFont(), brush.GetBackColor(), brush.GetStyle(), RangeMode.Text, item.GetSecondNumber());
				RectangleF rectangleF = new TextLayoutEngine3(new RectangleF(0f, 0f, available.Width, available.Height), alignment, styles, GetElement().GetFont(), aixw(), true)
				{
					styleSource = item,
					isEnabled = true,
					fontUsageSink = host.adfa().bnfe()
				}.Layout(((ChangeObserver)host).Handler(), host.IsPaused());
				// Sizes round to the nearest pixel, and the unrotated size is kept for Paint
				// before the box is rotated.
				result = new Size((int)(rectangleF.Width + 0.5), (int)(rectangleF.Height + 0.5));
				cachedSize = result;
				// Rotated bounding box: width = w|cos| + h|sin| and height = w|sin| + h|cos|.
				// Example: 100 by 20 at 90 degrees gives 20 by 100; at 45 degrees both sides are
				// about 84.9, which rounds to 85.
				int width = (int)((double)result.Width * System.Math.Abs(System.Math.Cos(angle)) + (double)result.Height * System.Math.Abs(System.Math.Sin(angle)) + 0.5);
				int height = (int)((double)result.Width * System.Math.Abs(System.Math.Sin(angle)) + (double)result.Height * System.Math.Abs(System.Math.Cos(angle)) + 0.5);
				return new Size(width, height);
			}
			// For a label at plus or minus 90 degrees, the available width and height are swapped
			// before measuring, because the text runs along the other axis.
			if (System.Math.Abs(aixj()) == 90)
			{
				available = new SizeF(available.Height, available.Width);
			}
			result = TextLayoutHelper.MeasureTextBoundsF(((ChangeObserver)host).Handler(), text, 0, brush.GetFont(), available, aixm(), aixn(), aixq(), host.IsPaused());
			// Two extra pixels of height are added on this path before the size is cached and
			// rotated.
			result.Height += 2;
			cachedSize = result;
			int width2 = (int)((double)result.Width * System.Math.Abs(System.Math.Cos(angle)) + (double)result.Height * System.Math.Abs(System.Math.Sin(angle)) + 0.5);
			int height2 = (int)((double)result.Width * System.Math.Abs(System.Math.Sin(angle)) + (double)result.Height * System.Math.Abs(System.Math.Cos(angle)) + 0.5);
			return new Size(width2, height2);
		}
		if (aixo() || aixp())
		{
			if (aixq() != 0)
			{
				if (System.Math.Abs(aixj()) == 90)
				{
					available = new SizeF(available.Height, available.Width);
				}
				// Uses the aixa field as the text here, and returns without rotating or updating
				// cachedSize.
				return TextLayoutHelper.MeasureTextBoundsF(((ChangeObserver)host).Handler(), aixa, 255, brush.GetFont(), available, aixm(), aixn(), aixq(), host.IsPaused());
			}
		}
		TextAlignmentSettings alignment2 = new TextAlignmentSettings();
		alignment2.HorizontalAlignment(TextLayoutHelper.ToStringAlignment(aixm()));
		alignment2.VerticalAlignment(TextLayoutHelper.ToStringAlignment(aixn()));
		RectangleF rectangleF2 = new TextLayoutEngine3(new RectangleF(0f, 0f, available.Width, available.Height), alignment2, aixs(), GetElement().GetFont(), aixw(), true)
		{
			styleSource = Presenter().GetAlignment() as FormattedItem,
			isEnabled = true,
			fontUsageSink = host.adfa().bnfe()
		}.Layout(((ChangeObserver)host).Handler(), host.IsPaused());
		result = new Size((int)(rectangleF2.Width + 0.5), (int)(rectangleF2.Height + 0.5));
		cachedSize = result;
		int width3 = (int)((double)result.Width * System.Math.Abs(System.Math.Cos(angle)) + (double)result.Height * System.Math.Abs(System.Math.Sin(angle)) + 0.5);
		int height3 = (int)((double)result.Width * System.Math.Abs(System.Math.Sin(angle)) + (double)result.Height * System.Math.Abs(System.Math.Cos(angle)) + 0.5);
		return new Size(width3, height3);
	}

	internal void Refresh()
	{
		if (aixt())
		{
			GetElement().ApplyStyles();
			aixg.bmaq();
		}
	}
}
