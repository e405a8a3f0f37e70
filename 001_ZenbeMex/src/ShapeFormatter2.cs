/*
 * Builds a preset-geometry drawing shape for a legacy shape and attaches it to that shape. Render
 * drives the whole path. CreateShape picks shape data and format objects by whether the shape is
 * anchored. Then the title and body properties are applied, followed by either an explicit
 * geometry with a coordinate space or a direct position. The shared format is passed to
 * DrawingRenderer2.ApplyFormat, and last the shape type chooses text box, connector or general
 * styling. Every step reads the one ShapeFormat4 given to the constructor, and the type-specific
 * styling works on the text format and shape data that CreateShape attached, so it must run after
 * it.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Themes;

internal sealed class ShapeFormatter2
{
	/// <summary>
	/// The source format read by every step; set once by the public constructor and never replaced.
	/// </summary>
	private readonly ShapeFormat4 shapeFormat;

	private ShapeFormatter2()
	{
	}

	internal ShapeFormatter2(ShapeFormat4 format)
	{
		shapeFormat = format;
	}

	internal void Render()
	{
		GroupShape2 groupShape = CreateShape();
		// The new shape is attached before any formatting, and every later step edits this same
		// object.
		shapeFormat.GetShape().SetDmlShape(groupShape);
		groupShape.SetTitle(string.Format(StringTable.GetString(1247081418), shapeFormat.GetShapeType().ToString(), shapeFormat.GetShape().GetId()));
		ApplyBodyProperties(groupShape);
		// Behind-text or overlapping shapes get an explicit geometry and, when overlap is allowed,
		// a coordinate space; all others only copy the computed left and top onto the legacy
		// shape's position.
		if (shapeFormat.IsBehindText() || shapeFormat.IsAllowOverlap())
		{
			DefaultShape geometry = new DefaultShape();
			geometry.SetWidth(UnitConverter4.ToDrawingUnits(shapeFormat.GetShape().Width));
			geometry.SetHeight(UnitConverter4.ToDrawingUnits(shapeFormat.GetShape().Height));
			// Y and X are set only when the shape's property table holds keys 4130 and 4129
			// respectively; otherwise they keep the DefaultShape's own values.
			if (shapeFormat.GetShape().GetShapeProperties().ContainsKey(4130))
			{
				geometry.SetY(UnitConverter4.ToDrawingUnits(shapeFormat.GetShape().Top));
			}
			if (shapeFormat.GetShape().GetShapeProperties().ContainsKey(4129))
			{
				geometry.SetX(UnitConverter4.ToDrawingUnits(shapeFormat.GetShape().Left));
			}
			groupShape.Geometry = geometry;
			ApplyCoordinateSpace();
		}
		else
		{
			shapeFormat.GetShape().SetPositionLeft(shapeFormat.GetLeft());
			shapeFormat.GetShape().SetPositionTop(shapeFormat.GetTop());
		}
		DrawingRenderer2.ApplyFormat(shapeFormat);
		ApplyShapeTypeFormat(groupShape);
	}

	/// <summary>
	/// Overlapping shapes get CellState2.Default and all others CellState2.Inline; it is static so
	/// a node can be made from a format without a formatter.
	/// </summary>
	internal static GroupShape2 CreateShapeNode(ShapeFormat4 format)
	{
		return new GroupShape2(format.IsAllowOverlap() ? CellState2.Default : CellState2.Inline);
	}

	/// <summary>
	/// Does nothing unless overlap is allowed, and switches the anchor mode to relative before
	/// setting the coordinates. It divides the shape's left and right edges by the left distance
	/// and its top and bottom edges by the right distance, both in drawing units. With Left 100,
	/// Width 50 and an X divisor of 10, the origin X is 10 and the end X is 15.
	/// </summary>
	private void ApplyCoordinateSpace()
	{
		if (shapeFormat.IsAllowOverlap())
		{
			Shape shape = shapeFormat.GetShape();
			float scaleX = UnitConverter4.ToDrawingUnits(shapeFormat.GetDistanceLeft());
			float scaleY = UnitConverter4.ToDrawingUnits(shapeFormat.GetDistanceRight());
			shape.SetAnchorMode(ShapeAnchor2.Relative);
			shape.SetCoordinateOrigin(new PointF((float)shape.Left / scaleX, (float)shape.Top / scaleY));
			shape.SetCoordinateEnd(new PointF((float)(shape.Left + shape.Width) / scaleX, (float)(shape.Top + shape.Height) / scaleY));
		}
	}

	private void ApplyShapeTypeFormat(GroupShape2 groupShape)
	{
		// TextBox and StraightConnector1 get their own styling, and every listed preset type gets
		// the general style. Any type not listed also gets the general style, but it also raises a
		// minor formatting-loss warning through the document's warning callback.
		switch (shapeFormat.GetShapeType())
		{
		case ShapeType.TextBox:
			FormatTextBox(groupShape);
			break;
		case ShapeType.StraightConnector1:
			FormatConnector(groupShape);
			break;
		default:
			FormatShape(groupShape);
			WarningDispatcher.Warn(shapeFormat.GetShape().Document.WarningCallback, WarningType.MinorFormattingLossCategory, WarningSource.DrawingML, StringTable.GetString(1247251262));
			break;
		case ShapeType.Rectangle:
		case ShapeType.RoundRectangle:
		case ShapeType.Ellipse:
		case ShapeType.Diamond:
		case ShapeType.Triangle:
		case ShapeType.RightTriangle:
		case ShapeType.Parallelogram:
		case ShapeType.Trapezoid:
		case ShapeType.Hexagon:
		case ShapeType.Octagon:
		case ShapeType.Plus:
		case ShapeType.Star:
		case ShapeType.Arrow:
		case ShapeType.ThickArrow:
		case ShapeType.HomePlate:
		case ShapeType.Cube:
		case ShapeType.Balloon:
		case ShapeType.Seal:
		case ShapeType.Arc:
		case ShapeType.Line:
		case ShapeType.Plaque:
		case ShapeType.Can:
		case ShapeType.Donut:
		case ShapeType.BentConnector2:
		case ShapeType.BentConnector3:
		case ShapeType.BentConnector4:
		case ShapeType.BentConnector5:
		case ShapeType.CurvedConnector2:
		case ShapeType.CurvedConnector3:
		case ShapeType.CurvedConnector4:
		case ShapeType.CurvedConnector5:
		case ShapeType.Callout1:
		case ShapeType.Callout2:
		case ShapeType.Callout3:
		case ShapeType.AccentCallout1:
		case ShapeType.AccentCallout2:
		case ShapeType.AccentCallout3:
		case ShapeType.BorderCallout1:
		case ShapeType.BorderCallout2:
		case ShapeType.BorderCallout3:
		case ShapeType.AccentBorderCallout1:
		case ShapeType.AccentBorderCallout2:
		case ShapeType.AccentBorderCallout3:
		case ShapeType.Ribbon:
		case ShapeType.Ribbon2:
		case ShapeType.Chevron:
		case ShapeType.Pentagon:
		case ShapeType.NoSmoking:
		case ShapeType.Seal8:
		case ShapeType.Seal16:
		case ShapeType.Seal32:
		case ShapeType.WedgeRectCallout:
		case ShapeType.WedgeRRectCallout:
		case ShapeType.WedgeEllipseCallout:
		case ShapeType.Wave:
		case ShapeType.FoldedCorner:
		case ShapeType.LeftArrow:
		case ShapeType.DownArrow:
		case ShapeType.UpArrow:
		case ShapeType.LeftRightArrow:
		case ShapeType.UpDownArrow:
		case ShapeType.IrregularSeal1:
		case ShapeType.IrregularSeal2:
		case ShapeType.LightningBolt:
		case ShapeType.Heart:
		case ShapeType.QuadArrow:
		case ShapeType.LeftArrowCallout:
		case ShapeType.RightArrowCallout:
		case ShapeType.UpArrowCallout:
		case ShapeType.DownArrowCallout:
		case ShapeType.LeftRightArrowCallout:
		case ShapeType.UpDownArrowCallout:
		case ShapeType.QuadArrowCallout:
		case ShapeType.Bevel:
		case ShapeType.LeftBracket:
		case ShapeType.RightBracket:
		case ShapeType.LeftBrace:
		case ShapeType.RightBrace:
		case ShapeType.LeftUpArrow:
		case ShapeType.BentUpArrow:
		case ShapeType.BentArrow:
		case ShapeType.Seal24:
		case ShapeType.StripedRightArrow:
		case ShapeType.NotchedRightArrow:
		case ShapeType.BlockArc:
		case ShapeType.SmileyFace:
		case ShapeType.VerticalScroll:
		case ShapeType.HorizontalScroll:
		case ShapeType.CircularArrow:
		case ShapeType.UturnArrow:
		case ShapeType.CurvedRightArrow:
		case ShapeType.CurvedLeftArrow:
		case ShapeType.CurvedUpArrow:
		case ShapeType.CurvedDownArrow:
		case ShapeType.CloudCallout:
		case ShapeType.EllipseRibbon:
		case ShapeType.EllipseRibbon2:
		case ShapeType.FlowChartProcess:
		case ShapeType.FlowChartDecision:
		case ShapeType.FlowChartInputOutput:
		case ShapeType.FlowChartPredefinedProcess:
		case ShapeType.FlowChartInternalStorage:
		case ShapeType.FlowChartDocument:
		case ShapeType.FlowChartMultidocument:
		case ShapeType.FlowChartTerminator:
		case ShapeType.FlowChartPreparation:
		case ShapeType.FlowChartManualInput:
		case ShapeType.FlowChartManualOperation:
		case ShapeType.FlowChartConnector:
		case ShapeType.FlowChartPunchedCard:
		case ShapeType.FlowChartPunchedTape:
		case ShapeType.FlowChartSummingJunction:
		case ShapeType.FlowChartOr:
		case ShapeType.FlowChartCollate:
		case ShapeType.FlowChartSort:
		case ShapeType.FlowChartExtract:
		case ShapeType.FlowChartMerge:
		case ShapeType.FlowChartOfflineStorage:
		case ShapeType.FlowChartOnlineStorage:
		case ShapeType.FlowChartMagneticTape:
		case ShapeType.FlowChartMagneticDisk:
		case ShapeType.FlowChartMagneticDrum:
		case ShapeType.FlowChartDisplay:
		case ShapeType.FlowChartDelay:
		case ShapeType.FlowChartAlternateProcess:
		case ShapeType.FlowChartOffpageConnector:
		case ShapeType.Callout90:
		case ShapeType.AccentCallout90:
		case ShapeType.BorderCallout90:
		case ShapeType.AccentBorderCallout90:
		case ShapeType.LeftRightUpArrow:
		case ShapeType.Sun:
		case ShapeType.Moon:
		case ShapeType.BracketPair:
		case ShapeType.BracePair:
		case ShapeType.Seal4:
		case ShapeType.DoubleWave:
		case ShapeType.ActionButtonBlank:
		case ShapeType.ActionButtonHome:
		case ShapeType.ActionButtonHelp:
		case ShapeType.ActionButtonInformation:
		case ShapeType.ActionButtonForwardNext:
		case ShapeType.ActionButtonBackPrevious:
		case ShapeType.ActionButtonEnd:
		case ShapeType.ActionButtonBeginning:
		case ShapeType.ActionButtonReturn:
		case ShapeType.ActionButtonDocument:
		case ShapeType.ActionButtonSound:
		case ShapeType.ActionButtonMovie:
		case ShapeType.SingleCornerSnipped:
		case ShapeType.TopCornersSnipped:
		case ShapeType.DiagonalCornersSnipped:
		case ShapeType.TopCornersOneRoundedOneSnipped:
		case ShapeType.SingleCornerRounded:
		case ShapeType.TopCornersRounded:
		case ShapeType.DiagonalCornersRounded:
		case ShapeType.Heptagon:
		case ShapeType.Cloud:
		case ShapeType.Seal6:
		case ShapeType.Seal7:
		case ShapeType.Seal10:
		case ShapeType.Seal12:
		case ShapeType.SwooshArrow:
		case ShapeType.Teardrop:
		case ShapeType.SquareTabs:
		case ShapeType.PlaqueTabs:
		case ShapeType.Pie:
		case ShapeType.WedgePie:
		case ShapeType.InverseLine:
		case ShapeType.MathPlus:
		case ShapeType.MathMinus:
		case ShapeType.MathMultiply:
		case ShapeType.MathDivide:
		case ShapeType.MathEqual:
		case ShapeType.MathNotEqual:
		case ShapeType.NonIsoscelesTrapezoid:
		case ShapeType.LeftRightCircularArrow:
		case ShapeType.LeftRightRibbon:
		case ShapeType.LeftCircularArrow:
		case ShapeType.Frame:
		case ShapeType.HalfFrame:
		case ShapeType.Funnel:
		case ShapeType.Gear6:
		case ShapeType.Gear9:
		case ShapeType.Decagon:
		case ShapeType.Dodecagon:
		case ShapeType.DiagonalStripe:
		case ShapeType.Corner:
		case ShapeType.CornerTabs:
		case ShapeType.Chord:
		case ShapeType.ChartPlus:
		case ShapeType.ChartStar:
		case ShapeType.ChartX:
			FormatShape(groupShape);
			break;
		}
	}

	/// <summary>
	/// Creates the node with preset geometry read by the type's name. Non-anchored shapes get a
	/// KeyedDescriptor with an ExtendedSection format and a centered, word-wrapped, normal-autofit
	/// text body. Anchored shapes get a NullLayoutPart with an AltLineStyle format and a text
	/// format whose outline is not set here.
	/// </summary>
	private GroupShape2 CreateShape()
	{
		GroupShape2 groupShape = CreateShapeNode(shapeFormat);
		string shapeTypeName = DrawingEnumConverter.FormatShapeType(shapeFormat.GetShapeType());
		groupShape.SetPresetGeometry(DrawingShapeReader.ReadFragment(shapeTypeName));
		ChildNodeWrapper shapeData;
		if (!shapeFormat.IsAnchored())
		{
			shapeData = new KeyedDescriptor();
		}
		else
		{
			shapeData = new NullLayoutPart();
		}
		groupShape.SetShapeData(shapeData);
		BaseFormat format;
		if (!shapeFormat.IsAnchored())
		{
			format = new ExtendedSection();
		}
		else
		{
			format = new AltLineStyle();
		}
		groupShape.GetShapeData().SetFormat(format);
		ShapeFormat3 textFormat = new ShapeFormat3();
		if (!shapeFormat.IsAnchored())
		{
			ContainerNode2 bodyNode = new ContainerNode2();
			bodyNode.GetBodyProperties().SetAnchor(AnchorCode.Center);
			bodyNode.GetBodyProperties().SetWordWrap(true);
			bodyNode.GetBodyProperties().GetAutoFit().SetMode(ShapeMargin.Normal);
			textFormat.SetOutline(bodyNode);
		}
		groupShape.SetTextFormat(textFormat);
		return groupShape;
	}

	/// <summary>
	/// Marking casts the shape data format to ExtendedSection, the type CreateShape sets only for
	/// non-anchored shapes. The text is anchored to the top and the fill is unshaded theme Light1.
	/// The line gets a width of 6350 and a named colour, and both fills are owned by the legacy
	/// shape.
	/// </summary>
	private void FormatTextBox(GroupShape2 groupShape)
	{
		((ExtendedSection)groupShape.GetShapeData().GetFormat()).SetMarked(true);
		groupShape.GetTextFormat().GetOutline().GetBodyProperties().SetAnchor(AnchorCode.Top);
		ThemeColorReference fillColor = CreateThemeColor(ThemeColor.Light1, -1.0);
		groupShape.SetFill(new FormulaNode(fillColor));
		groupShape.GetFill().Owner(shapeFormat.GetShape());
		NamedColor lineColor = new NamedColor(StringTable.GetString(1247027257));
		groupShape.GetLine().SetFill(new FormulaNode(lineColor));
		groupShape.GetLine().SetWidth(6350.0);
		groupShape.GetLine().GetFill().Owner(shapeFormat.GetShape());
		if (shapeFormat.GetShapeType() == ShapeType.TextBox)
		{
			// Overlapping text boxes have their body reset; others get an empty paragraph appended
			// as a child of the legacy shape.
			if (shapeFormat.IsAllowOverlap())
			{
				ShapeFormatter2.ResetBodyProperties(groupShape);
			}
			else
			{
				shapeFormat.GetShape().GetChildNodes(NodeType.Any, false).Add(new Paragraph(shapeFormat.GetShape().Document));
			}
		}
	}

	/// <summary>
	/// Applies the general style first, then creates the tail end before setting its type to an
	/// arrow.
	/// </summary>
	private void FormatConnector(GroupShape2 groupShape)
	{
		FormatShape(groupShape);
		groupShape.GetLine().SetTailEnd(new ArrowTail());
		groupShape.GetLine().GetTailEnd().SetType(ArrowType.Arrow);
	}

	/// <summary>
	/// First gives the document a default theme if it has none. Arc and anchored shapes count as
	/// plain and get line index 1 with unshaded Accent1, fill index 0 and a Text1 font colour. All
	/// others get line index 2 with Accent1 shaded at 0.5, fill index 1 and a Light1 font colour.
	/// Effect index 0 and the minor font are common to both.
	/// </summary>
	private void FormatShape(GroupShape2 groupShape)
	{
		if (((Document)shapeFormat.GetShape().Document).Theme == null)
		{
			IThemeSource themeSource = LoaderFactory.CreateRenderer();
			((Document)shapeFormat.GetShape().Document).SetTheme(themeSource.GetTheme());
		}
		bool isPlain = shapeFormat.IsArcShape() || shapeFormat.IsAnchored();
		ColorStop lineReference = new ColorStop();
		lineReference.SetIndex(isPlain ? 1 : 2);
		lineReference.SetColor(CreateThemeColor(ThemeColor.Accent1, isPlain ? (-1.0) : 0.5));
		ListLevelFormatter fillReference = new ListLevelFormatter();
		fillReference.SetLevelIndex(!isPlain ? 1 : 0);
		fillReference.SetColor(CreateThemeColor(ThemeColor.Accent1, -1.0));
		LongNode2 effectReference = new LongNode2();
		effectReference.SetIndex(0);
		effectReference.SetColor(CreateThemeColor(ThemeColor.Accent1, -1.0));
		PresenterHost fontReference = new PresenterHost();
		fontReference.SetPresenter(ShapeBevel.Minor);
		ThemeColor fontColor = isPlain ? ThemeColor.Text1 : ThemeColor.Light1;
		fontReference.SetColor(CreateThemeColor(fontColor, -1.0));
		OverlayOptions style = new OverlayOptions();
		style.Add(lineReference);
		style.Add(fillReference);
		style.Add(effectReference);
		style.Add(fontReference);
		groupShape.SetStyle(style);
		// Only shapes laid out in a cell go further. Overlapping ones get their body reset, and
		// the rest get a centered empty paragraph appended as a child.
		if (!shapeFormat.IsLayoutInCell())
		{
			return;
		}
		if (shapeFormat.IsAllowOverlap())
		{
			ShapeFormatter2.ResetBodyProperties(groupShape);
			return;
		}
		ParagraphFormat3 paragraphFormat = new ParagraphFormat3();
		paragraphFormat.SetAlignment(ParagraphAlignment.Center);
		shapeFormat.GetShape().GetChildNodes(NodeType.Any, false).Add(new Paragraph(shapeFormat.GetShape().Document, paragraphFormat, new PropertyBag4()));
	}

	/// <summary>
	/// Replaces the body's paragraph style with a new Paragraph3 and turns autofit off. It expects
	/// the text format to have an outline, which CreateShape and ApplyBodyProperties set only for
	/// non-anchored shapes.
	/// </summary>
	private static void ResetBodyProperties(GroupShape2 groupShape)
	{
		groupShape.GetTextFormat().GetOutline().SetParagraphStyle(new Paragraph3());
		groupShape.GetTextFormat().GetOutline().GetBodyProperties().GetAutoFit().SetMode(ShapeMargin.None);
	}

	/// <summary>
	/// Non-anchored shapes get a fresh centered, word-wrapped, normal-autofit body outline in place
	/// of the one CreateShape attached; anchored shapes are left unchanged.
	/// </summary>
	private void ApplyBodyProperties(GroupShape2 groupShape)
	{
		if (!shapeFormat.IsAnchored())
		{
			ContainerNode2 bodyNode = new ContainerNode2();
			ChartDefaults bodyProperties = bodyNode.GetBodyProperties();
			bodyProperties.SetAnchor(AnchorCode.Center);
			bodyProperties.SetWordWrap(true);
			bodyProperties.GetAutoFit().SetMode(ShapeMargin.Normal);
			groupShape.GetTextFormat().SetOutline(bodyNode);
		}
	}

	/// <summary>
	/// A shade of zero or above adds one PercentShade modifier, while any negative value, such as
	/// the -1.0 used throughout, leaves the theme colour plain. So (Accent1, 0.5) yields Accent1
	/// with a 0.5 shade, and (Light1, -1.0) yields plain Light1.
	/// </summary>
	private static ThemeColorReference CreateThemeColor(ThemeColor themeColor, double shade)
	{
		ThemeColorReference color = new ThemeColorReference(themeColor);
		if (MathUtil.IsZero(shade) || shade > 0.0)
		{
			List<IPathHolder> modifiers = new List<IPathHolder> { new PercentShade(shade) };
			color.SetModifiers(modifiers);
		}
		return color;
	}
}
