/*
 * Builds document Shapes from parsed RenderState records, converting hundredths to points by
 * dividing by 100. CreateImageShape loads image bytes looked up by id into an inline picture,
 * logging a warning and returning null when that fails. CreateShape picks a line, text box,
 * rectangle or ellipse, applies size, fill and stroke, and then places the shape through
 * SetPosition.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;
using System.IO;

internal sealed class ShapeFactory4
{
	private readonly Document document;

	private readonly ParsedDocument parsedDocument;

	private readonly DocumentConverter converter;

	internal ShapeFactory4(Document d, ParsedDocument e, DocumentConverter x)
	{
		document = d;
		parsedDocument = e;
		converter = x;
	}

	internal Shape CreateImageShape(RenderState d)
	{
		// An id of 0 means no image; it returns null without a warning.
		if (d.weight == 0)
		{
			return null;
		}
		FontRecord3 record = parsedDocument.GetImages().Find(d.weight);
		if (record == null || record.Data == null)
		{
			// A missing record or missing data logs a warning that includes the id and yields
			// null.
			parsedDocument.GetWarnings().Add(string.Format(StringTable2.Lookup(-2076261406), d.weight));
			return null;
		}
		Shape shape = new Shape(document, ShapeType.Image);
		try
		{
			// The stream is disposed after loading. Any exception while loading becomes a warning
			// naming the record, and the method returns null.
			using (MemoryStream stream = new MemoryStream(record.Data))
			{
				shape.ImageData.SetImage(stream);
			}
		}
		catch (Exception)
		{
			parsedDocument.GetWarnings().Add(StringTable2.Lookup(-2076261830) + record.GetName() + StringTable2.Lookup(-2076844885));
			return null;
		}
		shape.WrapType = WrapType.Inline;
		IndentSpec conf = d.section;
		// A positive section size wins, then the state's size, and a non-positive result falls
		// back to 7200, which is 72.0 points. Section width 0 with state width 14400 gives 144.0.
		int num = ((conf != null && conf.Width > 0) ? conf.Width : d.width);
		int num2 = ((conf != null && conf.Height > 0) ? conf.Height : d.height);
		shape.Width = ToPoints((num > 0) ? num : 7200);
		shape.Height = ToPoints((num2 > 0) ? num2 : 7200);
		return shape;
	}

	internal Shape CreateShape(RenderState d, MetricTable e)
	{
		Shape shape;
		// The checks run in order: a Line record needs the bold flag, and any child items make a
		// text box whatever the record type. Types other than rectangle or ellipse return null
		// without positioning.
		if (d.bold && d.offset == RecordTypes.Line)
		{
			shape = CreateLine(d);
		}
		else if (d.items.Count > 0)
		{
			shape = CreateTextBox(d);
		}
		else if (d.offset == RecordTypes.Rectangle)
		{
			shape = CreateBasicShape(d, ShapeType.Rectangle);
		}
		else
		{
			if (d.offset != RecordTypes.Ellipse)
			{
				return null;
			}
			shape = CreateBasicShape(d, ShapeType.Ellipse);
		}
		SetPosition(shape, d, e);
		return shape;
	}

	private Shape CreateLine(RenderState d)
	{
		Shape shape = new Shape(document, ShapeType.Line);
		shape.Width = ToPoints(Math.Abs(d.width));
		shape.Height = ToPoints(Math.Abs(d.height));
		// Flips come from comparing left with top and right with bottom. For example, left 10, top
		// 20, right 30, bottom 5 gives a horizontal flip only.
		bool flag = d.left < d.top;
		bool flag2 = d.right < d.bottom;
		if (flag && flag2)
		{
			shape.FlipOrientation = FlipOrientation.Both;
		}
		else if (flag)
		{
			shape.FlipOrientation = FlipOrientation.Horizontal;
		}
		else if (flag2)
		{
			shape.FlipOrientation = FlipOrientation.Vertical;
		}
		SetStroke(shape, d.border, EndCap.Round);
		return shape;
	}

	private Shape CreateTextBox(RenderState d)
	{
		Shape shape = new Shape(document, ShapeType.TextBox);
		SetSize(shape, d);
		SetFill(shape, d);
		SetStroke(shape, d.border, EndCap.Flat);
		TextBox textBox = shape.TextBox;
		// Margins take spacing for left, margin for right, padding for top and indent for bottom,
		// each divided by 100.
		textBox.InternalMarginLeft = ToPoints(d.spacing);
		textBox.InternalMarginRight = ToPoints(d.margin);
		textBox.InternalMarginTop = ToPoints(d.padding);
		textBox.InternalMarginBottom = ToPoints(d.indent);
		// Tab 1 anchors the text in the middle, 2 at the bottom, and any other value at the top.
		textBox.VerticalAnchor = ((d.tab == 1) ? TextBoxAnchor.Middle : ((d.tab == 2) ? TextBoxAnchor.Bottom : TextBoxAnchor.Top));
		converter.ConvertBlocks(shape, d.items);
		// Guarantees at least one paragraph when block conversion adds no child nodes.
		if (!shape.HasChildNodes)
		{
			shape.AppendChild(new ZenbeMex.Paragraph(document));
		}
		return shape;
	}

	private Shape CreateBasicShape(RenderState d, ShapeType e)
	{
		Shape shape = new Shape(document, e);
		SetSize(shape, d);
		SetFill(shape, d);
		SetStroke(shape, d.border, EndCap.Flat);
		return shape;
	}

	private static void SetSize(Shape d, RenderState e)
	{
		// Uses absolute values with a floor of 1, so negative extents turn positive and no side is
		// smaller than 0.01 points.
		d.Width = ToPoints(Math.Max(Math.Abs(e.width), 1));
		d.Height = ToPoints(Math.Max(Math.Abs(e.height), 1));
	}

	private static void SetFill(Shape d, RenderState e)
	{
		// Filled follows the visible flag, and the colour, read as BGR, is set only when the shape
		// is visible.
		d.Filled = e.visible;
		if (e.visible)
		{
			d.FillColor = WordStyleConverter.ColorFromBgr(e.color);
		}
	}

	private static void SetStroke(Shape d, ShapeBorder e, EndCap x)
	{
		// A null border or style 0 removes the stroke. Otherwise styles 8 to 11 choose the line
		// style and 2 to 7 the dash, with any other value giving single and solid.
		if (e == null || e.GetStyle() == 0)
		{
			d.Stroked = false;
			return;
		}
		d.Stroked = true;
		d.Stroke.Color = WordStyleConverter.ColorFromBgr(e.Color);
		d.Stroke.Weight = ToPoints(e.Width);
		d.Stroke.JoinStyle = JoinStyle.Miter;
		d.Stroke.EndCap = x;
		d.Stroke.LineStyle = GetLineStyle(e.GetStyle());
		d.Stroke.DashStyle = GetDashStyle(e.GetStyle());
	}

	private static void SetPosition(Shape d, RenderState e, MetricTable x)
	{
		IndentSpec spec = e.section;
		// Without a section, or with an inline one, the shape stays inline and no position is set.
		if (spec == null || spec.IsInline())
		{
			d.WrapType = WrapType.Inline;
			return;
		}
		// When rotated, descent and ascent swap roles as the horizontal and vertical page extents.
		// The margin extents subtract width and gutter horizontally, and leading, right, header
		// and footer space vertically.
		bool flag = x.rotated;
		int num2 = (flag ? x.descent : x.ascent);
		int num3 = (flag ? x.ascent : x.descent);
		int num4 = num2 - x.width - x.gutter;
		int num5 = num3 - x.leading - x.right - x.headerSpace - x.footerSpace;
		int num6 = Math.Abs(e.width);
		int num7 = Math.Abs(e.height);
		// Horizontal anchor 0 uses the page extent, and 1 or anything else uses the reduced
		// extent. Vertical anchor 0 uses the page and 1 the margin, and anything else is
		// paragraph-relative with extent 0.
		int num8;
		switch (spec.GetHorizontalAnchor())
		{
		case 0:
			d.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
			num8 = num2;
			break;
		case 1:
			d.RelativeHorizontalPosition = RelativeHorizontalPosition.Margin;
			num8 = num4;
			break;
		default:
			d.RelativeHorizontalPosition = RelativeHorizontalPosition.Column;
			num8 = num4;
			break;
		}
		int num9;
		switch (spec.GetVerticalAnchor())
		{
		case 0:
			d.RelativeVerticalPosition = RelativeVerticalPosition.Page;
			num9 = num3;
			break;
		case 1:
			d.RelativeVerticalPosition = RelativeVerticalPosition.Margin;
			num9 = num5;
			break;
		default:
			d.RelativeVerticalPosition = RelativeVerticalPosition.Paragraph;
			num9 = 0;
			break;
		}
		d.Left = GetAlignedOffset(spec.GetHorizontalAlignment(), num8, num6, spec.HorizontalOffset) / 100.0;
		d.Top = GetAlignedOffset(spec.GetVerticalAlignment(), num9, num7, spec.VerticalOffset) / 100.0;
		d.ZOrder = spec.ZOrder;
		// Wrap kind 2 floats the shape behind the text, and unknown kinds wrap as None in front of
		// it.
		switch (spec.GetWrapKind())
		{
		case 0:
			d.WrapType = WrapType.Square;
			break;
		case 1:
			d.WrapType = WrapType.TopBottom;
			break;
		case 2:
			d.WrapType = WrapType.None;
			d.BehindText = true;
			break;
		default:
			d.WrapType = WrapType.None;
			break;
		}
	}

	/// <summary>
	/// Alignment 1 centres as (extent - size) / 2 + offset, 2 measures from the far side as extent
	/// - size - offset, and anything else uses the offset alone. With extent 10000, size 2000 and
	/// offset 500, alignment 1 gives 4500 (45.0 points) and alignment 2 gives 7500.
	/// </summary>
	private static double GetAlignedOffset(int d, int e, int x, int y)
	{
		switch (d)
		{
		case 1:
			return (double)(e - x) / 2.0 + (double)y;
		case 2:
			return e - x - y;
		default:
			return y;
		}
	}

	private static ShapeLineStyle GetLineStyle(int d)
	{
		switch (d)
		{
		case 8:
			return ShapeLineStyle.Double;
		case 9:
			return ShapeLineStyle.ThickThin;
		case 10:
			return ShapeLineStyle.ThinThick;
		case 11:
			return ShapeLineStyle.Triple;
		default:
			return ShapeLineStyle.Single;
		}
	}

	private static DashStyle GetDashStyle(int d)
	{
		switch (d)
		{
		case 2:
			return DashStyle.Dash;
		case 3:
			return DashStyle.Dot;
		case 4:
			return DashStyle.DashDot;
		case 5:
			return DashStyle.LongDashDotDot;
		case 6:
			return DashStyle.LongDash;
		case 7:
			return DashStyle.ShortDot;
		default:
			return DashStyle.Solid;
		}
	}

	/// <summary>
	/// Converts hundredths to points, so 7200 becomes 72.0.
	/// </summary>
	private static double ToPoints(int d)
	{
		return (double)d / 100.0;
	}
}
