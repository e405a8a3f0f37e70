/*
 * Builds the drawing node that describes a shape taken from a ShapeContext and fills in its
 * default look. Render creates the node with preset geometry, attaches it to the shape, names it
 * from the shape type and id, and sets text-body properties. It then either gives the node a size
 * transform (explicit size or group member) or writes the size straight onto the shape, applies
 * geometry adjustments, and last picks a style preset by shape type. Lines get a different
 * element, a different effect set and no text-body container, and group members get child-anchor
 * coordinates and a reset text body instead of a new paragraph.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Themes;

internal sealed class ShapeWriter8
{
	/// <summary>
	/// Source of every input; only the constructor that takes a context sets it, so an instance
	/// made with the private constructor has none.
	/// </summary>
	private readonly ShapeContext context;

	private ShapeWriter8()
	{
	}

	internal ShapeWriter8(ShapeContext context)
	{
		this.context = context;
	}

	internal void Render()
	{
		// The node is attached to the shape first, and every later step configures that same node
		// object in place.
		TextFrameShape node = this.BuildShape();
		this.context.GetShape().SetDrawingNode(node);
		node.SetName(string.Format(StringTable2.Lookup(-2076847830), this.context.GetShapeType().ToString(), this.context.GetShape().GetShapeId()));
		this.ApplyBodyProperties(node);
		// A transform is written only for an explicit size or a group member; otherwise the
		// context's width and height go straight onto the shape and no transform is set.
		if (this.context.HasExplicitSize() || this.context.IsInGroup())
		{
			ScaledElement transform = new ScaledElement();
			transform.SetWidth((double)UnitConverter.PointsToEmus(this.context.GetWidth()));
			transform.SetHeight((double)UnitConverter.PointsToEmus(this.context.GetHeight()));
			// Top and left are copied only when the shape's property set contains keys 4130 and
			// 4129 respectively; otherwise the transform carries the size alone.
			if (this.context.GetShape().GetProperties().Contains(4130))
			{
				transform.SetTop(UnitConverter.PointsToEmus(this.context.GetShape().Top));
			}
			if (this.context.GetShape().GetProperties().Contains(4129))
			{
				transform.SetLeft(UnitConverter.PointsToEmus(this.context.GetShape().Left));
			}
			node.Transform = transform;
			// Does nothing unless the shape is in a group.
			this.ApplyGroupCoordinates();
		}
		else
		{
			this.context.GetShape().SetWidthCore(this.context.GetWidth());
			this.context.GetShape().SetHeightCore(this.context.GetHeight());
		}
		// Geometry adjustments run after sizing and before styling.
		ShapeAdjustments.ApplyShapeGeometry(this.context);
		this.ApplyPreset(node);
	}

	/// <summary>
	/// Group members get a child node and every other shape gets a top-level node.
	/// </summary>
	internal static TextFrameShape CreateNode(ShapeContext context)
	{
		return new TextFrameShape(context.IsInGroup() ? ShapeType2.Child : ShapeType2.TopLevel);
	}

	private void ApplyGroupCoordinates()
	{
		if (!this.context.IsInGroup())
		{
			return;
		}
		Shape shape = this.context.GetShape();
		// The divisors are the group scales converted with PointsToEmus. The origin is the shape's
		// top-left corner and the limit its bottom-right corner, each divided by them. If the X
		// divisor is 2, Left 10 and Width 4 give origin X 5 and limit X 7.
		float num = UnitConverter.PointsToEmus(this.context.GetGroupScaleX());
		float num2 = UnitConverter.PointsToEmus(this.context.GetGroupScaleY());
		shape.SetFlag(ShapeFlag.ChildAnchor);
		shape.SetCoordOrigin(new System.Drawing.PointF((float)shape.Left / num, (float)shape.Top / num2));
		shape.SetCoordLimit(new System.Drawing.PointF((float)(shape.Left + shape.Width) / num, (float)(shape.Top + shape.Height) / num2));
	}

	/// <summary>
	/// Three outcomes: text box styling, connector styling with an arrow, or default styling. Types
	/// outside the listed set also raise a minor formatting-loss warning through the document's
	/// warning callback.
	/// </summary>
	private void ApplyPreset(TextFrameShape node)
	{
		switch (this.context.GetShapeType())
		{
		case ShapeType.TextBox:
			this.ApplyTextBoxStyle(node);
			break;
		case ShapeType.StraightConnector1:
			this.ApplyConnectorStyle(node);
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
			this.ApplyDefaultStyle(node);
			break;
		// Unlisted types still get the default style, so a node is produced, but the loss is
		// reported as a DrawingML warning.
		default:
			this.ApplyDefaultStyle(node);
			WarningReporter2.Warn(this.context.GetShape().Document.WarningCallback, WarningType.MinorFormattingLossCategory, WarningSource.DrawingML, StringTable2.Lookup(-2076789602));
			break;
		}
	}

	private TextFrameShape BuildShape()
	{
		TextFrameShape node = CreateNode(this.context);
		// The shape type's text name is converted into the preset geometry assigned to the node.
		string text = DrawingEnumMaps.FormatShapeType(this.context.GetShapeType());
		node.Assign(NameConverter.ToPresetGeometry(text));
		ShapeElement element;
		// Lines take PartKindProvider and EndpointPair2, and every other shape takes FixedKindPath
		// and FlagNode; ApplyTextBoxStyle depends on the FlagNode choice.
		if (!this.context.IsLine())
		{
			element = new FixedKindPath();
		}
		else
		{
			element = new PartKindProvider();
		}
		node.SetElement(element);
		ShapeElement current = node.GetElement();
		EffectSet effects;
		if (!this.context.IsLine())
		{
			effects = new FlagNode();
		}
		else
		{
			effects = new EndpointPair2();
		}
		current.SetEffects(effects);
		RenderState5 state = new RenderState5();
		// Only non-line shapes get a border container, set to square text flow, hidden and solid
		// shadow style.
		if (!this.context.IsLine())
		{
			BlockContainer2 borders = new BlockContainer2();
			borders.GetProperties().TextFlow(OpaqueBand.Square);
			borders.GetProperties().IsHidden(true);
			borders.GetProperties().Shadow().SetStyle(DashStyleKind.Solid);
			state.SetBorders(borders);
		}
		node.SetLayoutInfo(state);
		return node;
	}

	/// <summary>
	/// Text box look: enables the FlagNode effect set (the cast throws InvalidCastException when
	/// the context is a line), turns text flow off, fills with Light1 without shade, strokes with a
	/// fixed literal colour at width 6350, and binds the fill and stroke fill to the shape. A
	/// grouped text box gets its text body reset; otherwise one empty paragraph is added to the
	/// shape.
	/// </summary>
	private void ApplyTextBoxStyle(TextFrameShape node)
	{
		((FlagNode)node.GetElement().GetEffects()).SetEnabled(true);
		node.GetLayoutInfo().GetOrCreateBorders().GetProperties().TextFlow(OpaqueBand.None);
		TextSpan2 color = CreateThemeColor(ThemeColor.Light1, -1.0);
		node.Assign(new ShadingNode(color));
		node.Brush().Owner(this.context.GetShape());
		StringLiteralExpression color2 = new StringLiteralExpression(StringTable2.Lookup(-2076900858));
		node.Pen().SetFill(new ShadingNode(color2));
		node.Pen().SetWidth(6350.0);
		node.Pen().GetFill().Owner(this.context.GetShape());
		if (this.context.GetShapeType() == ShapeType.TextBox)
		{
			if (this.context.IsInGroup())
			{
				ResetTextBody(node);
				return;
			}
			this.context.GetShape().GetChildNodes(NodeType.Any, false).Add(new Paragraph(this.context.GetShape().Document));
		}
	}

	/// <summary>
	/// Default style first, then a pen line end whose tail end is set to an arrow.
	/// </summary>
	private void ApplyConnectorStyle(TextFrameShape node)
	{
		this.ApplyDefaultStyle(node);
		node.Pen().SetLineEnd(new CloneableNode2());
		node.Pen().GetTailEnd().SetType(ArrowType.Arrow);
	}

	/// <summary>
	/// Sets up the theme-based style references shared by every preset except the text box. Theme
	/// colours need a theme, so a document without one is first given the theme of a newly created
	/// provider.
	/// </summary>
	private void ApplyDefaultStyle(TextFrameShape node)
	{
		if (((Document)this.context.GetShape().Document).Theme == null)
		{
			IThemeProvider provider = DocumentLoaderFactory.CreateOwkWriter();
			((Document)this.context.GetShape().Document).SetTheme(provider.GetTheme());
		}
		// Stroke-only shapes and lines are treated alike: border reference 1 with plain Accent1,
		// image level 0 and Text1 font colour. Filled shapes get border reference 2 with Accent1
		// shaded by 0.5, image level 1 and Light1 font colour.
		bool flag = this.context.IsStrokeOnly() || this.context.IsLine();
		BorderService border = new BorderService();
		border.SetIndex(flag ? 1 : 2);
		border.SetColor(CreateThemeColor(ThemeColor.Accent1, flag ? (-1.0) : 0.5));
		ImageService image = new ImageService();
		image.SetLevel((!flag) ? 1 : 0);
		image.SetColor(CreateThemeColor(ThemeColor.Accent1, -1.0));
		ColorLayer effect = new ColorLayer();
		effect.SetIndex(0);
		effect.SetColor(CreateThemeColor(ThemeColor.Accent1, -1.0));
		StyleService font = new StyleService();
		// The font reference always uses the minor font, and the colour layer always uses index 0
		// with plain Accent1.
		font.SetFontIndex(BreakKind2.Minor);
		ThemeColor color = flag ? ThemeColor.Text1 : ThemeColor.Light1;
		font.SetColor(CreateThemeColor(color, -1.0));
		ServiceContainer services = new ServiceContainer();
		services.SetBorderService(border);
		services.SetImageService(image);
		services.SetTextService(effect);
		services.SetStyleService(font);
		node.Assign(services);
		// For a text body, a group member gets its text body reset and returns here; a standalone
		// shape gets one centred paragraph with empty font properties.
		if (this.context.HasTextBody())
		{
			if (this.context.IsInGroup())
			{
				ResetTextBody(node);
				return;
			}
			ParagraphFormatData2 format = new ParagraphFormatData2();
			format.SetAlignment(ParagraphAlignment.Center);
			this.context.GetShape().GetChildNodes(NodeType.Any, false).Add(new Paragraph(this.context.GetShape().Document, format, new FontProperties()));
		}
	}

	/// <summary>
	/// Gives the borders a new NodeReference2 as reference and sets their shadow style to None,
	/// overriding the Solid set earlier.
	/// </summary>
	private static void ResetTextBody(TextFrameShape node)
	{
		node.GetLayoutInfo().GetOrCreateBorders().SetReference(new NodeReference2());
		node.GetLayoutInfo().GetOrCreateBorders().GetProperties().Shadow().SetStyle(DashStyleKind.None);
	}

	/// <summary>
	/// Installs a new border container with square text flow, hidden and solid shadow style,
	/// replacing the one BuildShape set; lines get none.
	/// </summary>
	private void ApplyBodyProperties(TextFrameShape node)
	{
		if (this.context.IsLine())
		{
			return;
		}
		BlockContainer2 borders = new BlockContainer2();
		ShapeProperties properties = borders.GetProperties();
		properties.TextFlow(OpaqueBand.Square);
		properties.IsHidden(true);
		properties.Shadow().SetStyle(DashStyleKind.Solid);
		node.GetLayoutInfo().SetBorders(borders);
	}

	/// <summary>
	/// Adds one EasingCurve transform carrying shade when shade is zero (by MathUtil.IsZero) or
	/// positive; callers pass -1.0 for a plain theme colour. For example, Accent1 with 0.5 gets one
	/// transform and Accent1 with -1.0 gets none.
	/// </summary>
	private static TextSpan2 CreateThemeColor(ThemeColor themeColor, double shade)
	{
		TextSpan2 color = new TextSpan2(themeColor);
		if (MathUtil.IsZero(shade) || shade > 0.0)
		{
			List<IParagraphLayout> transforms = new List<IParagraphLayout>
			{
				new EasingCurve(shade)
			};
			color.SetTransforms(transforms);
		}
		return color;
	}
}
