/*
 * Builds GDI+ outline pens from an ArrowSpec and measures or draws the text of a Shape2, either
 * rotated through TextLayout2 or stacked one character per cell down vertical columns.
 * CreatePenForShape sets colour or gradient, dash pattern, compound bands, caps, arrowheads and
 * joins in that order. The stacked path splits text with StringPool patterns and lays each piece
 * into CharacterCell objects in one ArrayList. A four-element float array acts as a shared cursor:
 * [0] is the current y in the column, [1] the column x, [2] the total column width so far, [3] the
 * tallest column height. Offsets for alignment are then computed, and DrawRuns paints the cells.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

internal partial struct BrushTransforms
{
	/// <summary>
	/// Created once when the type initializes: an 8-point font whose family name comes from
	/// StringPool.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static Font DefaultFont = new Font(StringPool.Lookup(-187699756), 8f);

	/// <summary>
	/// AddMatchRun compares the last laid-out cell's FontName with this string and removes that
	/// cell when they are equal.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static string ParagraphMarker = StringPool.Lookup(-188065202);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static string PlaceholderText = StringPool.Lookup(-188065185);

	/// <summary>
	/// Passes a null path, so a gradient line fill cannot be built and the pen falls back to the
	/// solid line colour.
	/// </summary>
	internal static OutlinePen CreatePen(ArrowSpec spec)
	{
		return BrushTransforms.CreatePenForShape(spec, null);
	}

	/// <summary>
	/// An instance method on the struct, so CreatePenForShape creates a default BrushTransforms
	/// just to call it.
	/// </summary>
	private AlphaTint CreateFlagWrapper(bool flag)
	{
		return new AlphaTint(flag);
	}

	internal static OutlinePen CreatePenForShape(ArrowSpec spec, GraphicsPath path)
	{
		// When bcjx is true, a Color.Empty pen is returned at once, with no dash, compound, cap or
		// join settings.
		if(spec.bcjx())
		{
			return new OutlinePen(Color.Empty);
		}
		OutlinePen result = null;
		Color lineColor = spec.bcjy();
		// The same bcju flag also sends the gradient brush through TransformBrush, so both colour
		// sources get the same treatment.
		if(spec.bcju)
		{
			BrushTransforms transforms = default(BrushTransforms);
			lineColor = transforms.CreateFlagWrapper(false).Transform(lineColor);
		}
		// A nonzero bckb gives a plain colour pen and skips the dash switch. Round caps, compound
		// bands, arrowheads and joins below still apply.
		if(spec.bckb() != 0)
		{
			result = new OutlinePen(lineColor, (float)spec.bckf());
		}
		else
		{
			// A gradient needs a path to build its brush from. Without one, a gradient spec is
			// drawn with the solid line colour.
			if(spec.bckn() == FillKind2.Gradient && path != null)
			{
				Brush brush = spec.bckm().bbpa(path, null, false, 1f);
				if(spec.bcju)
				{
					brush = BrushTransforms.TransformBrush(brush, false);
				}
				result = new OutlinePen(brush, spec.bckf());
			}
			else
			{
				result = new OutlinePen(lineColor, (float)spec.bckf());
			}
			// Solid and RoundDot use built-in styles. Every other pattern passes DashStyle.Custom
			// and then a float array, and the long variants double the first value (4 to 8) while
			// keeping the 3 gap. An enum value with no case leaves the pen's style as constructed.
			switch(spec.bcka())
			{
			case DashPattern.Solid:
				result.aupl(DashStyle.Solid);
				break;
			case DashPattern.RoundDot:
				result.aupl(DashStyle.Dot);
				result.aupl(DashCap.Round);
				break;
			case DashPattern.SquareDot:
				result.aupl(DashStyle.Custom);
				result.aupk(new float[]
				{
					3f,
					1f
				});
				break;
			case DashPattern.Dash:
				result.aupl(DashStyle.Custom);
				result.aupk(new float[]
				{
					4f,
					3f
				});
				break;
			case DashPattern.DashDot:
				result.aupl(DashStyle.Custom);
				result.aupk(new float[]
				{
					4f,
					3f,
					1f,
					3f
				});
				break;
			case DashPattern.LongDash:
				result.aupl(DashStyle.Custom);
				result.aupk(new float[]
				{
					8f,
					3f
				});
				break;
			case DashPattern.LongDashDot:
				result.aupl(DashStyle.Custom);
				result.aupk(new float[]
				{
					8f,
					3f,
					1f,
					3f
				});
				break;
			case DashPattern.LongDashDotDot:
				result.aupl(DashStyle.Custom);
				result.aupk(new float[]
				{
					8f,
					3f,
					1f,
					3f,
					1f,
					3f
				});
				break;
			}
		}
		// This runs after the dash switch, so a Round cap style also rounds the dashes of any
		// pattern, including in the bckb branch.
		if(spec.bckd() == CapStyle.Round)
		{
			result.aupl(DashCap.Round);
		}
		// Each array rises from 0 to 1 in start/end pairs. For example, ThinThick {0, 0.2, 0.4, 1}
		// gives a 0.2 band, a 0.2 gap and a 0.6 band. ThickBetweenThin gives bands of 1/6, 1/3 and
		// 1/6 with 1/6 gaps. Values with no case leave a single band.
		switch(spec.bckc())
		{
		case CompoundBorder.ThinThin:
			result.aupl(new float[]
			{
				0f,
				0.33333334f,
				0.6666667f,
				1f
			});
			break;
		case CompoundBorder.ThinThick:
			result.aupl(new float[]
			{
				0f,
				0.2f,
				0.4f,
				1f
			});
			break;
		case CompoundBorder.ThickThin:
			result.aupl(new float[]
			{
				0f,
				0.6f,
				0.8f,
				1f
			});
			break;
		case CompoundBorder.ThickBetweenThin:
			result.aupl(new float[]
			{
				0f,
				0.16666667f,
				0.33333334f,
				0.6666667f,
				0.8333333f,
				1f
			});
			break;
		}
		// Caps and joins are set last, after the dash and compound settings.
		BrushTransforms.ApplyLineCaps(result, spec);
		return result;
	}

	/// <summary>
	/// The start end uses bckg, bckh and bcki; the end uses bckj, bckk and bckl. An arrowhead
	/// replaces the round line cap on its own end only. Join values other than Bevel, Miter and
	/// Round leave the pen's join untouched.
	/// </summary>
	private static void ApplyLineCaps(OutlinePen pen, ArrowSpec spec)
	{
		if(spec.bckg() != ArrowHeadType.None)
		{
			BrushTransforms.ApplyArrowCap(pen, spec.bckg(), spec.bckh(), spec.bcki(), true, spec);
		}
		else if(spec.bckd() == CapStyle.Round)
		{
			pen.aupk(LineCap.Round);
		}
		if(spec.bckj() != ArrowHeadType.None)
		{
			BrushTransforms.ApplyArrowCap(pen, spec.bckj(), spec.bckk(), spec.bckl(), false, spec);
		}
		else if(spec.bckd() == CapStyle.Round)
		{
			pen.aupl(LineCap.Round);
		}
		JoinStyle join = spec.bcke();
		if(join == JoinStyle.Bevel)
		{
			pen.aupl(LineJoin.Bevel);
			return;
		}
		if(join == JoinStyle.Miter)
		{
			pen.aupl(LineJoin.Miter);
			return;
		}
		if(join != JoinStyle.Round)
		{
			return;
		}
		pen.aupl(LineJoin.Round);
	}

	/// <summary>
	/// Triangle and Stealth use AdjustableArrowCap; Stealth's MiddleInset of 0.9 pulls the back
	/// edge deep toward the tip. Diamond and Oval are filled paths centred on the origin, and Open
	/// is a stroked path. Any other head type adds no cap.
	/// </summary>
	private static void ApplyArrowCap(OutlinePen pen, ArrowHeadType headType, ArrowSize arrowSize, ArrowLength arrowLength, bool isStart, ArrowSpec spec)
	{
		SizeF sizeF = BrushTransforms.GetArrowSize(headType, arrowSize, arrowLength, spec);
		float width = sizeF.Width;
		float height = sizeF.Height;
		switch(headType)
		{
		case ArrowHeadType.Triangle:
		{
			AdjustableArrowCap adjustableArrowCap = new AdjustableArrowCap(width, height);
			if(isStart)
			{
				pen.aupk(adjustableArrowCap);
				return;
			}
			pen.aupl(adjustableArrowCap);
			return;
		}
		case ArrowHeadType.Stealth:
		{
			AdjustableArrowCap adjustableArrowCap = new AdjustableArrowCap(width, height);
			adjustableArrowCap.MiddleInset = 0.9f;
			if(isStart)
			{
				pen.aupk(adjustableArrowCap);
				return;
			}
			pen.aupl(adjustableArrowCap);
			return;
		}
		case ArrowHeadType.Diamond:
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] points = new PointF[4];
			// With width 6 and height 4, the corners are (-3,0), (0,-2), (3,0) and (0,2): a
			// rhombus centred on the line end.
			points[0] = new PointF(-width / 2f, 0f);
			points[1] = new PointF(0f, -height / 2f);
			points[2] = new PointF(width / 2f, 0f);
			points[3] = new PointF(0f, height / 2f);
			graphicsPath.AddPolygon(points);
			CustomCap diamondCap = new CustomCap(graphicsPath, null);
			if(isStart)
			{
				pen.aupk(diamondCap);
				return;
			}
			pen.aupl(diamondCap);
			return;
		}
		case ArrowHeadType.Oval:
		{
			GraphicsPath graphicsPath2 = new GraphicsPath();
			RectangleF rectangle = new RectangleF(-width / 2f, -height / 2f, width, height);
			graphicsPath2.AddEllipse(rectangle);
			CustomCap ovalCap = new CustomCap(graphicsPath2, null);
			if(isStart)
			{
				pen.aupk(ovalCap);
				return;
			}
			pen.aupl(ovalCap);
			return;
		}
		case ArrowHeadType.Open:
		{
			// Each dimension shrinks by one before the V is built. With width 6 and height 5 the
			// arms run from (2.5,-4) and (-2.5,-4) to the origin. It is a stroke path, so only the
			// two arms are drawn, with a mitred tip and round ends.
			width -= 1f;
			height -= 1f;
			GraphicsPath graphicsPath3 = new GraphicsPath();
			graphicsPath3.AddLine(new PointF(width / 2f, -height), new PointF(0f, 0f));
			graphicsPath3.AddLine(new PointF(0f, 0f), new PointF(-width / 2f, -height));
			CustomCap openCap = new CustomCap(null, graphicsPath3);
			openCap.StrokeJoin = LineJoin.Miter;
			openCap.SetStrokeCaps(LineCap.Round, LineCap.Round);
			if(isStart)
			{
				pen.aupk(openCap);
				return;
			}
			pen.aupl(openCap);
			return;
		}
		}
	}

	/// <summary>
	/// Follows the same three-way choice as DrawText but returns a size instead of drawing. Null or
	/// empty text, or text equal to the StringPool value, yields SizeF.Empty. Unlike DrawText, the
	/// text is not trimmed first.
	/// </summary>
	internal static SizeF MeasureText(Canvas canvas, Shape2 shape, RectangleF bounds, string text, TextRotation rotation, Font font, Color color, AutoFitMode verticalAlign, AutoFitMode horizontalAlign, Fill2 direction)
	{
		GraphicsState state = canvas.lpx();
		SizeF result = SizeF.Empty;
		if(rotation == TextRotation.Stacked)
		{
			Size size = BrushTransforms.MeasureTextBlock(canvas, shape.IsPaused(), text, font, new SizeF(bounds.Width, bounds.Height));
			result.Width = (float)size.Width;
			result.Height = (float)size.Height;
		}
		else if(shape.GetChildren().Count > 0 || verticalAlign == AutoFitMode.Distributed || verticalAlign == AutoFitMode.Justify)
		{
			result = BrushTransforms.MeasureRotatedBlock(canvas, shape, bounds);
		}
		else if(!string.IsNullOrEmpty(text) && !text.Equals(StringPool.Lookup(-187721542)))
		{
			// Upward maps to -90 and Downward to 90. GetDashLength is then truncated to int and
			// subtracted: Upward with 15.7 gives -90 - 15 = -105.
			int angle = 0;
			switch(rotation)
			{
			case TextRotation.Upward:
				angle = -90;
				break;
			case TextRotation.Downward:
				angle = 90;
				break;
			case TextRotation.Horizontal:
				angle = 0;
				break;
			default:
				angle = 0;
				break;
			}
			angle -= (int)shape.GetDashLength();
			Size size2 = BrushTransforms.MeasureRotatedText(canvas, shape, new SizeF(bounds.Width, bounds.Height), text, angle, font, color, verticalAlign, horizontalAlign);
			result.Width = (float)size2.Width;
			result.Height = (float)size2.Height;
		}
		canvas.lpn(state);
		return result;
	}

	/// <summary>
	/// Nothing is drawn when aldr and alds are both zero and the bounds are at most 1 wide or have
	/// no positive height.
	/// </summary>
	internal static void DrawText(Canvas canvas, Shape2 shape, RectangleF bounds, string text, TextRotation rotation, Font font, Color color, AutoFitMode verticalAlign, AutoFitMode horizontalAlign, Fill2 direction)
	{
		if(shape.model.aldr() == 0 && shape.model.alds() == 0 && (bounds.Width <= 1f || bounds.Height <= 0f))
		{
			return;
		}
		GraphicsState state = canvas.lpx();
		// Antialiasing is turned on after the state is saved, so the restore at the end undoes it
		// for the caller.
		canvas.lpn(SmoothingMode.AntiAlias, true);
		if(rotation == TextRotation.Stacked)
		{
			BrushTransforms.DrawWrappedLines(canvas, shape, bounds, verticalAlign, horizontalAlign, direction);
		}
		else if(shape.GetChildren().Count > 0 || verticalAlign == AutoFitMode.Distributed || verticalAlign == AutoFitMode.Justify)
		{
			BrushTransforms.DrawRotatedBlock(canvas, shape, bounds);
		}
		else if(!string.IsNullOrEmpty(text) && !text.Equals(StringPool.Lookup(-187721542)))
		{
			// TrimEnd with an empty array strips trailing white space.
			text = text.TrimEnd(new char[0]);
			int angle = 0;
			switch(rotation)
			{
			case TextRotation.Upward:
				angle = -90;
				break;
			case TextRotation.Downward:
				angle = 90;
				break;
			case TextRotation.Horizontal:
				angle = 0;
				break;
			default:
				angle = 0;
				break;
			}
			angle -= (int)shape.GetDashLength();
			BrushTransforms.DrawRotatedText(canvas, shape, bounds, text, angle, font, color, verticalAlign, horizontalAlign);
		}
		canvas.lpn(state);
	}

	/// <summary>
	/// Lays out the shape's child items with TextLayout2 inside bounds adjusted for the rotation,
	/// and draws them.
	/// </summary>
	private static void DrawRotatedBlock(Canvas canvas, Shape2 shape, RectangleF bounds)
	{
		ParagraphFormat format = new ParagraphFormat();
		format.attq(shape.GetFill());
		format.attq(BrushTransforms.ToStringAlignment(shape.GetStartArrow()));
		format.attq(shape.GetAlignment());
		format.attr(BrushTransforms.ToStringAlignment(shape.GetEndArrow()));
		format.attq(shape.GetStartArrow() == AutoFitMode.Distributed);
		format.attr(shape.GetStartArrow() == AutoFitMode.Justify);
		bool addedChild = false;
		// With no children and Distributed or Justify, a temporary child is built from the shape's
		// own text and style. That gives the layout an item to spread, and it is cleared again at
		// the end. Clear is safe there because the list held only that child.
		if(shape.GetChildren().Count == 0 && (shape.GetStartArrow() == AutoFitMode.Distributed || shape.GetStartArrow() == AutoFitMode.Justify))
		{
			ChildShape value = new ChildShape(shape.GetText(), shape.GetFont(), shape.GetTextColor(), shape.GetEffects(), ItemKind7.Text, shape.GetStartArrow());
			value.pnu = shape.engine;
			shape.GetChildren().Clear();
			shape.GetChildren().Add(value);
			addedChild = true;
		}
		int angle = 0;
		TextRotation rotation = shape.GetAlignment();
		if(rotation != TextRotation.Upward)
		{
			if(rotation != TextRotation.Downward)
			{
				angle = 0;
			}
			else
			{
				angle = 90;
			}
		}
		else
		{
			angle = -90;
		}
		// The bounds are adjusted using the plain rotation, before GetDashLength is subtracted.
		// Draw later receives the angle with it subtracted.
		RectangleF titleRect = CanvasPainter.InflateBoundsBy(bounds, -angle);
		TextLayout2 layout = new TextLayout2(canvas, shape.IsPaused(), titleRect, format, shape.GetChildren(), shape.GetFont(), shape.HasText(), shape.swapAxes, shape.GetStyle());
		layout.VerticalMode(shape.model.aldr());
		layout.HorizontalMode(shape.model.alds());
		layout.WrapText(shape.isActive);
		layout.AutoSize(shape.model.aldq().axru() == Alignment8.Center);
		layout.TextDirection(shape.model.aldq().axrb());
		layout.AllowOverflow(shape.GetAutoSize());
		float scale = FontMeasure.zrw(shape.model.alac(), shape.IsCancelled());
		ChildShape child = null;
		// When scale differs from 1 and the shape is active, the layout is rebuilt and each item
		// gets a new font with its size divided by scale. For example, 12pt at scale 1.5 becomes
		// 8pt.
		if(scale != 1f && shape.isActive)
		{
			layout = new TextLayout2(canvas, shape.IsPaused(), titleRect, format, shape.GetChildren(), shape.GetFont(), shape.HasText(), shape.swapAxes, shape.GetStyle());
			layout.VerticalMode(shape.model.aldr());
			layout.HorizontalMode(shape.model.alds());
			layout.WrapText(shape.isActive);
			layout.AutoSize(shape.model.aldq().axru() == Alignment8.Center);
			layout.TextDirection(shape.model.aldq().axrb());
			layout.AllowOverflow(shape.GetAutoSize());
			for(int i = 0; i < layout.Items().Count; i++)
			{
				child = (ChildShape)layout.Items()[i];
				child.pnv(child.pnx().Size);
				float size = child.pnx().Size / scale;
				child.pnv(new Font(child.pnx().FontFamily, size, child.pnx().Style, child.pnx().Unit));
			}
		}
		angle -= (int)shape.GetDashLength();
		layout.Draw(-angle, shape.model.aldi());
		if(addedChild)
		{
			shape.GetChildren().Clear();
		}
	}

	/// <summary>
	/// Sets up the same format, temporary child and rotated bounds as DrawRotatedBlock, but skips
	/// AutoSize, TextDirection, AllowOverflow and the font-scaling pass. It returns the size of
	/// MeasureContent.
	/// </summary>
	private static SizeF MeasureRotatedBlock(Canvas canvas, Shape2 shape, RectangleF bounds)
	{
		ParagraphFormat format = new ParagraphFormat();
		format.attq(shape.GetFill());
		format.attq(BrushTransforms.ToStringAlignment(shape.GetStartArrow()));
		format.attq(shape.GetAlignment());
		format.attr(BrushTransforms.ToStringAlignment(shape.GetEndArrow()));
		format.attq(shape.GetStartArrow() == AutoFitMode.Distributed);
		format.attr(shape.GetStartArrow() == AutoFitMode.Justify);
		bool addedChild = false;
		if(shape.GetChildren().Count == 0 && (shape.GetStartArrow() == AutoFitMode.Distributed || shape.GetStartArrow() == AutoFitMode.Justify))
		{
			ChildShape value = new ChildShape(shape.GetText(), shape.GetFont(), shape.GetTextColor(), shape.GetEffects(), ItemKind7.Text, shape.GetStartArrow());
			value.pnu = shape.engine;
			shape.GetChildren().Clear();
			shape.GetChildren().Add(value);
			addedChild = true;
		}
		int angle = 0;
		TextRotation rotation = shape.GetAlignment();
		switch(rotation)
		{
		case TextRotation.Upward:
			angle = -90;
			break;
		case TextRotation.Downward:
			angle = 90;
			break;
		default:
			angle = 0;
			break;
		}
		RectangleF titleRect = CanvasPainter.InflateBoundsBy(bounds, -angle);
		TextLayout2 layout = new TextLayout2(canvas, shape.IsPaused(), titleRect, format, shape.GetChildren(), shape.GetFont(), shape.HasText(), shape.swapAxes, shape.GetStyle());
		layout.VerticalMode(shape.model.aldr());
		layout.HorizontalMode(shape.model.alds());
		layout.WrapText(shape.isActive);
		angle -= (int)shape.GetDashLength();
		RectangleF rectangleF = layout.MeasureContent(-angle);
		if(addedChild)
		{
			shape.GetChildren().Clear();
		}
		return rectangleF.Size;
	}

	/// <summary>
	/// Plain-string stacked layout. Pieces outside the first pattern's matches wrap through
	/// DrawLine; each matched character gets its own column through AddCharacters.
	/// </summary>
	public static void DrawWrappedText(Canvas canvas, bool isPaused, string text, Font font, Color color, RectangleF bounds, AutoFitMode verticalAlign, AutoFitMode horizontalAlign, Alignment8 alignment, Fill2 direction, bool useStyle)
	{
		SizeF charSize = canvas.lpn(StringPool.Lookup(-187799251), font);
		// The sample size is rounded up so every column step and cell height is a whole number.
		charSize.Width = (float)BrushTransforms.CeilToInt((double)charSize.Width);
		charSize.Height = (float)BrushTransforms.CeilToInt((double)charSize.Height);
		text = text.TrimEnd(new char[0]);
		float left = bounds.X;
		float top = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		float startX = left;
		// Right-to-left starts one character width in from the right edge. Here cursor[2] starts
		// at one column width, since WrapText only adds width when it opens a new column.
		if(direction == Fill2.RightToLeft)
		{
			startX = left + width - charSize.Width;
		}
		float lineTop = top;
		float[] cursor = new float[]
		{
			lineTop,
			startX,
			charSize.Width,
			0f
		};
		ArrayList cells = new ArrayList();
		MatchCollection matches = new Regex(StringPool.Lookup(-188065235)).Matches(text);
		if(matches.Count > 0)
		{
			string part = string.Empty;
			for(int i = 0; i < matches.Count; i++)
			{
				if(i == 0)
				{
					if(matches[i].Index != 0)
					{
						part = text.Substring(0, matches[i].Index);
						BrushTransforms.DrawLine(canvas, part, font, isPaused, width, height, charSize, direction, top, cells, alignment, cursor);
					}
				}
				else
				{
					part = text.Substring(matches[i - 1].Index + matches[i - 1].Length, matches[i].Index - (matches[i - 1].Index + matches[i - 1].Length));
					BrushTransforms.DrawLine(canvas, part, font, isPaused, width, height, charSize, direction, top, cells, alignment, cursor);
				}
				BrushTransforms.AddCharacters(matches[i], charSize, direction, top, cells, cursor);
			}
			// The tail after the last match is laid out too; it is empty when the text ends with a
			// match.
			part = text.Substring(matches[matches.Count - 1].Index + matches[matches.Count - 1].Length, text.Length - (matches[matches.Count - 1].Index + matches[matches.Count - 1].Length));
			BrushTransforms.DrawLine(canvas, part, font, isPaused, width, height, charSize, direction, top, cells, alignment, cursor);
		}
		else
		{
			BrushTransforms.DrawLine(canvas, text, font, isPaused, width, height, charSize, direction, top, cells, alignment, cursor);
		}
		// cursor[2] is the total width of all columns. For left-to-right in width 100 with 30
		// used, Bottom shifts 70 and Center 35. Right-to-left columns grow leftwards from the
		// right edge, so the sign flips: -70 and -35.
		float offsetX = 0f;
		float offsetY = 0f;
		if(direction == Fill2.RightToLeft)
		{
			if(horizontalAlign == AutoFitMode.Bottom)
			{
				offsetX = cursor[2] - width;
			}
			else if(horizontalAlign == AutoFitMode.Center)
			{
				offsetX = (cursor[2] - width) / 2f;
			}
		}
		else if(horizontalAlign == AutoFitMode.Bottom)
		{
			offsetX = width - cursor[2];
		}
		else if(horizontalAlign == AutoFitMode.Center)
		{
			offsetX = (width - cursor[2]) / 2f;
		}
		// Right and Center use the tallest column in cursor[3], so shorter columns keep their own
		// top alignment within that block.
		if(verticalAlign == AutoFitMode.Right)
		{
			offsetY = height - cursor[3];
		}
		else if(verticalAlign == AutoFitMode.Center)
		{
			offsetY = (height - cursor[3]) / 2f;
		}
		else if(verticalAlign == AutoFitMode.Distributed)
		{
			// A new column is detected when a cell's Top is not below the previous one. The
			// re-spacing block runs only when j reaches the last cell, so it spreads the cells
			// from the most recent column start. That column's last cell is pinned to the bottom,
			// and the rest are spaced by gap. With height 100 and four cells of Bottom 10 from
			// columnStart 0: innerHeight is 20, gap = (100-20-10-10)/3 = 20, so Tops are 0, 30, 60
			// and 90 from top.
			bool newColumn = false;
			int columnStart = 0;
			CharacterCell previous = null;
			for(int j = 0; j < cells.Count; j++)
			{
				CharacterCell current = (CharacterCell)cells[j];
				if(j > 0 && current.Top <= previous.Top)
				{
					newColumn = true;
					j--;
				}
				previous = current;
				if(j == cells.Count - 1)
				{
					float innerHeight = 0f;
					CharacterCell cell = (CharacterCell)cells[j];
					cell.Top = top + height - cell.Bottom;
					for(int k = columnStart + 1; k < j; k++)
					{
						cell = (CharacterCell)cells[k];
						innerHeight += cell.Bottom;
					}
					cell = (CharacterCell)cells[0];
					float gap = (height - innerHeight - cell.Bottom - ((CharacterCell)cells[columnStart]).Bottom) / Math.Max(2, j - columnStart);
					lineTop = top;
					for(int k = columnStart; k < j; k++)
					{
						cell = (CharacterCell)cells[k];
						cell.Top = lineTop;
						lineTop = cell.Top + cell.Bottom + gap;
					}
				}
				if(newColumn)
				{
					newColumn = false;
					j++;
					columnStart = j;
				}
			}
		}
		// The brush is created here and disposed right after DrawRuns.
		Brush brush = new SolidBrush(color);
		BrushTransforms.DrawRuns(canvas, font, brush, charSize, cells, offsetX, offsetY, useStyle);
		brush.Dispose();
	}

	/// <summary>
	/// Styled variant of DrawWrappedText: pieces are placed with the shape's text runs via
	/// DrawSegment and AddMatchRun. cursor[2] starts at 0, and right-to-left starts exactly at the
	/// right edge. The node passed on switches to runs[i] for each match while runs remain, and the
	/// last node chosen supplies the column alignment.
	/// </summary>
	public static void DrawWrappedLines(Canvas canvas, Shape2 shape, RectangleF bounds, AutoFitMode verticalAlign, AutoFitMode horizontalAlign, Fill2 direction)
	{
		bool isPaused = shape.IsPaused();
		Font font = shape.GetFont();
		SizeF charSize = canvas.lpn(StringPool.Lookup(-187799251), font);
		charSize.Width = (float)BrushTransforms.CeilToInt((double)charSize.Width);
		charSize.Height = (float)BrushTransforms.CeilToInt((double)charSize.Height);
		string text = shape.GetText();
		text = text.TrimEnd(new char[0]);
		float left = bounds.X;
		float top = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		float startX = left;
		if(direction == Fill2.RightToLeft)
		{
			startX = left + width;
		}
		float lineTop = top;
		float[] cursor = new float[]
		{
			lineTop,
			startX,
			0f,
			0f
		};
		ArrayList cells = new ArrayList();
		RunList runs = shape.model.aldj().bicl();
		MatchCollection matches = new Regex(StringPool.Lookup(-188065235)).Matches(text);
		ShapeNode2 node = shape.model.aldj().bicq();
		// runs[0] is read without a count check, so the run list must hold at least one entry.
		runs[0].wox();
		if(matches.Count > 0)
		{
			for(int i = 0; i < matches.Count; i++)
			{
				if(i < runs.ayhc())
				{
					node = runs[i];
					node.wox();
				}
				if(i == 0)
				{
					if(matches[i].Index != 0)
					{
						BrushTransforms.DrawSegment(canvas, text, 0, matches[i].Index, isPaused, height, charSize, direction, top, cells, shape.model.aldj(), node, cursor, shape.model.aldt());
					}
				}
				else
				{
					BrushTransforms.DrawSegment(canvas, text, matches[i - 1].Index + matches[i - 1].Length, matches[i].Index - (matches[i - 1].Index + matches[i - 1].Length), isPaused, height, charSize, direction, top, cells, shape.model.aldj(), node, cursor, shape.model.aldt());
				}
				BrushTransforms.AddMatchRun(canvas, matches[i], shape.model.aldj(), direction, top, cells, cursor);
			}
			BrushTransforms.DrawSegment(canvas, text, matches[matches.Count - 1].Index + matches[matches.Count - 1].Length, text.Length - (matches[matches.Count - 1].Index + matches[matches.Count - 1].Length), isPaused, height, charSize, direction, top, cells, shape.model.aldj(), node, cursor, shape.model.aldt());
		}
		else
		{
			BrushTransforms.DrawSegment(canvas, text, 0, text.Length, isPaused, height, charSize, direction, top, cells, shape.model.aldj(), node, cursor, shape.model.aldt());
		}
		BrushTransforms.ApplyLineAlignment(cells, direction, node.GetHorizontalAlign2(), height, top, cursor);
		float offsetX = 0f;
		float offsetY = 0f;
		if(direction == Fill2.RightToLeft)
		{
			if(horizontalAlign == AutoFitMode.Bottom)
			{
				offsetX = cursor[2] - width;
			}
			else if(horizontalAlign == AutoFitMode.Center)
			{
				offsetX = (cursor[2] - width) / 2f;
			}
		}
		else if(horizontalAlign == AutoFitMode.Bottom)
		{
			offsetX = width - cursor[2];
		}
		else if(horizontalAlign == AutoFitMode.Center)
		{
			offsetX = (width - cursor[2]) / 2f;
		}
		// Unlike DrawWrappedText, vertical offsets apply only when the content is shorter than the
		// box, so they never go negative. Center also requires the node alignment to be Left.
		if(verticalAlign == AutoFitMode.Right)
		{
			if(height > cursor[3])
			{
				offsetY = height - cursor[3];
			}
		}
		else if(verticalAlign == AutoFitMode.Center && node.GetHorizontalAlign2() == Alignment8.Left)
		{
			if(height > cursor[3])
			{
				offsetY = (height - cursor[3]) / 2f;
			}
		}
		else if(verticalAlign == AutoFitMode.Distributed)
		{
			bool newColumn = false;
			int columnStart = 0;
			CharacterCell previous = null;
			for(int j = 0; j < cells.Count; j++)
			{
				CharacterCell current = (CharacterCell)cells[j];
				if(j > 0 && current.Top <= previous.Top)
				{
					newColumn = true;
					j--;
				}
				previous = current;
				if(j == cells.Count - 1)
				{
					float innerHeight = 0f;
					CharacterCell cell = (CharacterCell)cells[j];
					cell.Top = top + height - cell.Bottom;
					for(int k = columnStart + 1; k < j; k++)
					{
						cell = (CharacterCell)cells[k];
						innerHeight += cell.Bottom;
					}
					cell = (CharacterCell)cells[0];
					// Same re-spacing as DrawWrappedText, but the divisor is one smaller. For the
					// four-cell example the divisor becomes max(2, 2) = 2, giving a gap of 30.
					float gap = (height - innerHeight - cell.Bottom - ((CharacterCell)cells[columnStart]).Bottom) / Math.Max(2, j - columnStart - 1);
					lineTop = top;
					for(int k = columnStart; k < j; k++)
					{
						cell = (CharacterCell)cells[k];
						cell.Top = lineTop;
						lineTop = cell.Top + cell.Bottom + gap;
					}
				}
				if(newColumn)
				{
					newColumn = false;
					j++;
					columnStart = j;
				}
			}
		}
		// A null brush is passed; useStyle is set only when aldk().tir() is Solid.
		BrushTransforms.DrawRuns(canvas, font, null, charSize, cells, offsetX, offsetY, shape.model.aldk().tir() == BrushStyle.Solid);
	}

	/// <summary>
	/// Trims the substring's end and splits it with the second StringPool pattern. Every piece,
	/// matched or not, goes to BuildRuns with its absolute offset in the full text, for example
	/// start 10 plus piece index 4 gives 14. Trimming only the end keeps those offsets aligned.
	/// </summary>
	private static void DrawSegment(Canvas canvas, string text, int start, int length, bool isPaused, float height, SizeF charSize, Fill2 direction, float top, ArrayList cells, StyledText styledText, ShapeNode2 node, float[] cursor, bool flag)
	{
		string segment = text.Substring(start, length).TrimEnd(new char[0]);
		MatchCollection matches = new Regex(StringPool.Lookup(-188070403)).Matches(segment);
		if(matches.Count > 0)
		{
			string part = string.Empty;
			for(int i = 0; i < matches.Count; i++)
			{
				if(i == 0)
				{
					if(matches[i].Index != 0)
					{
						part = segment.Substring(0, matches[i].Index);
						BrushTransforms.BuildRuns(canvas, part, start, styledText, isPaused, top, height, charSize, direction, cells, node, cursor, flag);
					}
				}
				else
				{
					int partStart = matches[i - 1].Index + matches[i - 1].Length;
					part = segment.Substring(partStart, matches[i].Index - (matches[i - 1].Index + matches[i - 1].Length));
					BrushTransforms.BuildRuns(canvas, part, start + partStart, styledText, isPaused, top, height, charSize, direction, cells, node, cursor, flag);
				}
				BrushTransforms.BuildRuns(canvas, matches[i].Value, start + matches[i].Index, styledText, isPaused, top, height, charSize, direction, cells, node, cursor, flag);
			}
			int tailStart = matches[matches.Count - 1].Index + matches[matches.Count - 1].Length;
			part = segment.Substring(tailStart, segment.Length - (matches[matches.Count - 1].Index + matches[matches.Count - 1].Length));
			BrushTransforms.BuildRuns(canvas, part, start + tailStart, styledText, isPaused, top, height, charSize, direction, cells, node, cursor, flag);
			return;
		}
		BrushTransforms.BuildRuns(canvas, segment, start, styledText, isPaused, top, height, charSize, direction, cells, node, cursor, flag);
	}

	/// <summary>
	/// lineHeight is passed by ref to every WrapText call, so a column that spans several pieces
	/// keeps accumulating height.
	/// </summary>
	private static void DrawLine(Canvas canvas, string text, Font font, bool isPaused, float width, float height, SizeF charSize, Fill2 direction, float top, ArrayList cells, Alignment8 alignment, float[] cursor)
	{
		text = text.TrimEnd(new char[0]);
		MatchCollection matches = new Regex(StringPool.Lookup(-188070403)).Matches(text);
		float lineHeight = 0f;
		int lineStart = cells.Count;
		int firstCell = cells.Count;
		if(matches.Count > 0)
		{
			string part = string.Empty;
			for(int i = 0; i < matches.Count; i++)
			{
				if(i == 0)
				{
					if(matches[i].Index != 0)
					{
						part = text.Substring(0, matches[i].Index);
						BrushTransforms.WrapText(canvas, part, ref lineHeight, out lineStart, font, isPaused, top, height, charSize, direction, cells, alignment, cursor);
					}
				}
				else
				{
					part = text.Substring(matches[i - 1].Index + matches[i - 1].Length, matches[i].Index - (matches[i - 1].Index + matches[i - 1].Length));
					BrushTransforms.WrapText(canvas, part, ref lineHeight, out lineStart, font, isPaused, top, height, charSize, direction, cells, alignment, cursor);
				}
				BrushTransforms.WrapText(canvas, matches[i].Value, ref lineHeight, out lineStart, font, isPaused, top, height, charSize, direction, cells, alignment, cursor);
			}
			part = text.Substring(matches[matches.Count - 1].Index + matches[matches.Count - 1].Length, text.Length - (matches[matches.Count - 1].Index + matches[matches.Count - 1].Length));
			BrushTransforms.WrapText(canvas, part, ref lineHeight, out lineStart, font, isPaused, top, height, charSize, direction, cells, alignment, cursor);
		}
		else
		{
			BrushTransforms.WrapText(canvas, text, ref lineHeight, out lineStart, font, isPaused, top, height, charSize, direction, cells, alignment, cursor);
		}
		// Walks back from the last cell while Left matches the final cell's Left, finding where
		// the last column starts. firstCell keeps the walk inside this call's cells. That final
		// column gets its alignment here, because WrapText aligns only the columns it closes.
		lineStart = cells.Count;
		while(lineStart > firstCell && ((CharacterCell)cells[lineStart - 1]).Left == ((CharacterCell)cells[cells.Count - 1]).Left)
		{
			lineStart--;
		}
		BrushTransforms.AlignTrailingRuns(alignment, cells, lineStart, top, height, lineHeight, cursor);
	}

	/// <summary>
	/// The cursor moves one column before each cell is placed, and y resets to top. A 3-character
	/// match left to right from x 50 with width 12 lands at 62, 74 and 86, adding 36 to cursor[2].
	/// Right and Bottom stay unset.
	/// </summary>
	private static void AddCharacters(Match match, SizeF charSize, Fill2 direction, float top, ArrayList cells, float[] cursor)
	{
		for(int i = 0; i < match.Length; i++)
		{
			string str = match.Value.Substring(i, 1);
			if(direction == Fill2.RightToLeft)
			{
				cursor[1] -= charSize.Width;
			}
			else
			{
				cursor[1] += charSize.Width;
			}
			cursor[0] = top;
			CharacterCell cell = new CharacterCell();
			cell.FontName = str;
			cell.Left = cursor[1];
			cell.Top = cursor[0];
			cells.Add(cell);
			cursor[2] += charSize.Width;
		}
	}

	/// <summary>
	/// Spacing is copied from the last cell, and a trailing paragraph-marker cell is dropped first.
	/// With no cells yet, it is measured from the StringPool sample in a font built for the match's
	/// first character and run, then rounded up. The cursor is not advanced, so every character of
	/// the match shares the current x and top.
	/// </summary>
	private static void AddMatchRun(Canvas canvas, Match match, StyledText styledText, Fill2 direction, float top, ArrayList cells, float[] cursor)
	{
		float spacing = 0f;
		if(0 < cells.Count)
		{
			CharacterCell last = (CharacterCell)cells[cells.Count - 1];
			spacing = last.Spacing;
			if(BrushTransforms.ParagraphMarker == last.FontName)
			{
				cells.Remove(last);
			}
		}
		else
		{
			int runIndex = 0;
			LayoutCell layoutCell = BrushTransforms.FindRunAt(styledText, match.Index, ref runIndex);
			Font font = ExportHelper.CreateFontForItem(match.Value.Substring(0, 1), layoutCell.GetFormatter(), null, null);
			StringFormat measureFormat = new StringFormat(StringFormat.GenericTypographic);
			spacing = BrushTransforms.CeilToInt((double)canvas.lpn(StringPool.Lookup(-188065230), font, default(PointF), measureFormat).Width);
			measureFormat.Dispose();
			font.Dispose();
		}
		for(int i = 0; i < match.Length; i++)
		{
			cursor[0] = top;
			CharacterCell cell = new CharacterCell();
			cell.FontName = match.Value.Substring(i, 1);
			cell.Left = cursor[1];
			cell.Top = cursor[0];
			cell.Spacing = spacing;
			cells.Add(cell);
		}
	}

	/// <summary>
	/// Places each character at cursor[0] and moves down by the rounded cell height. Characters for
	/// which bzxj is true move down by their measured width instead. When the next character would
	/// pass the bottom, the column closes: x moves one column, y resets, the width grows and the
	/// column is aligned. Null or empty text returns 0 and leaves lineStart at cells.Count.
	/// </summary>
	private static float WrapText(Canvas canvas, string text, ref float lineHeight, out int lineStart, Font font, bool isPaused, float top, float height, SizeF charSize, Fill2 direction, ArrayList cells, Alignment8 alignment, float[] cursor)
	{
		lineStart = cells.Count;
		if(string.IsNullOrEmpty(text))
		{
			return 0f;
		}
		bool followsSpace = false;
		if(0 < cells.Count)
		{
			CharacterCell last = (CharacterCell)cells[cells.Count - 1];
			if(' ' == last.FontName[0])
			{
				followsSpace = true;
			}
		}
		int keepCount = 0;
		int spaceCount = 0;
		float totalHeight = 0f;
		for(int i = 0; i < text.Length; i++)
		{
			string character = text.Substring(i, 1);
			SizeF size = canvas.lpn(character, font);
			totalHeight += size.Height;
			float advance = charSize.Height;
			if(CharClassifier.bzxj(character[0]))
			{
				size.Height = ExportHelper.MeasureTextSize(canvas, isPaused, character, font).Width;
				advance = size.Height;
			}
			if(CharClassifier.bzxi(character[0]))
			{
				keepCount++;
			}
			else
			{
				keepCount = 0;
			}
			if(' ' == character[0])
			{
				spaceCount++;
			}
			else
			{
				spaceCount = 0;
			}
			// The cursor[0] != top test means even a character taller than the box takes one
			// column, instead of wrapping forever.
			if(cursor[0] + advance > top + height && cursor[0] != top)
			{
				if(direction == Fill2.RightToLeft)
				{
					cursor[1] -= charSize.Width;
				}
				else
				{
					cursor[1] += charSize.Width;
				}
				cursor[0] = top;
				// When a space is what overflows, the extra trailing spaces are taken off
				// lineHeight and the loop stops. Later characters in this piece are not placed.
				if(' ' == character[0])
				{
					lineHeight -= charSize.Height * (spaceCount - 1);
					cursor[2] += charSize.Width;
					break;
				}
				// Runs of bzxi characters after a space move together. With keepCount 3, i steps
				// back so the loop resumes at the run's first character. The two already-placed
				// cells are removed, and lineHeight drops by two cell heights. followsSpace is
				// cleared, so this happens at most once per call.
				if(0 < keepCount && followsSpace)
				{
					i -= keepCount;
					keepCount--;
					cells.RemoveRange(cells.Count - keepCount, keepCount);
					lineHeight -= keepCount * charSize.Height;
					followsSpace = false;
				}
				else
				{
					// The new column starts lower when the rest fits in less than the finished
					// column's height. With lineHeight 100 and 3 characters of 20 left (60),
					// Center starts 20 down and Right 40. The i-- retries the current character in
					// the new column.
					float remaining = (text.Length - i) * charSize.Height;
					if(alignment == Alignment8.Center && remaining < lineHeight)
					{
						cursor[0] += (lineHeight - remaining) / 2f;
					}
					else if(alignment == Alignment8.Right && remaining < lineHeight)
					{
						cursor[0] += lineHeight - remaining;
					}
					i--;
				}
				keepCount = 0;
				cursor[2] += charSize.Width;
				if(lineHeight > cursor[3])
				{
					cursor[3] = lineHeight;
				}
				BrushTransforms.AlignTrailingRuns(alignment, cells, lineStart, top, height, lineHeight, cursor);
				lineStart = cells.Count;
				lineHeight = 0f;
			}
			else
			{
				CharacterCell cell = new CharacterCell();
				cell.FontName = character;
				cell.Left = cursor[1];
				cell.Top = cursor[0];
				cell.Right = size.Width;
				cell.Bottom = size.Height;
				cell.Font = font;
				cells.Add(cell);
				cursor[0] += advance;
				lineHeight += advance;
			}
		}
		// The open column's height is recorded, but its width is not added, which is why
		// DrawWrappedText seeds cursor[2] with one column.
		if(lineHeight > cursor[3])
		{
			cursor[3] = lineHeight;
		}
		return totalHeight;
	}
}
