using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Saving;

/// <summary>
/// Converts one shape's drawing model into keyed entries of a DrawingDefaults set. Instances are
/// short-lived and are created only through WriteShapeRecords. The constructor prepares the style
/// services and render context that WriteLine, the gradient fill and the Inherited fill branch
/// depend on.
/// </summary>
internal sealed class ShapeRecordWriter
{
	private readonly ShapeBase shape;

	/// <summary>
	/// Holds the same node that shape.GetShapeNode() returns. WriteProperties casts it to
	/// EscherShapeBase, ShapeContainer or TextFrameShape, depending on the shape type.
	/// </summary>
	private readonly CloneableNode3 shapeNode;

	/// <summary>
	/// Taken from the node's Font() through IStyleSet and may be null. When it is null, WriteLine
	/// skips the style-resolved line and an Inherited fill writes nothing.
	/// </summary>
	private readonly ServiceContainer services;

	private readonly RenderContext6 renderContext;

	private ShapeRecordWriter(ShapeBase shape)
	{
		this.shape = shape;
		shapeNode = shape.GetShapeNode();
		services = ((IStyleSet)shape.GetShapeNode()).Font();
		// Must come after services is assigned, because CreateRenderContext passes services into
		// the RenderContext6 it builds.
		renderContext = CreateRenderContext();
	}

	/// <summary>
	/// Only the Shape, Picture and TextBox node types get a writer. Any other type returns without
	/// touching the drawing defaults.
	/// </summary>
	internal static void WriteShapeRecords(ShapeBase shape)
	{
		switch (shape.GetShapeNode().GetShapeType())
		{
		case ShapeType2.Shape:
		case ShapeType2.Picture:
		case ShapeType2.TextBox:
			new ShapeRecordWriter(shape).WriteProperties(shape.GetDrawingDefaults());
			break;
		}
	}

	private void WriteProperties(DrawingDefaults properties)
	{
		// An inline wrap sets key 4099 before anything else, whatever the shape type is.
		if (properties.GetWrapType() == WrapKind.Inline)
		{
			properties.SetValue(4099, true);
		}
		// The cast has no guard, so every node that reaches this point must be an EscherShapeBase
		// or an InvalidCastException is thrown.
		EscherShapeBase escherShape = (EscherShapeBase)shapeNode;
		switch (shape.GetShapeNode().GetShapeType())
		{
		case ShapeType2.Picture:
			properties.SetValue(4155, ZenbeMex.Drawing.ShapeType.Image);
			if (((ShapeContainer)shapeNode).GetFill() != null)
			{
				WriteFill(properties, (FillStyle3)((ShapeContainer)shapeNode).GetFill(), true);
			}
			break;
		case ShapeType2.Shape:
		case ShapeType2.TextBox:
		{
			TextFrameShape textFrame = (TextFrameShape)escherShape;
			if (textFrame.GetLayoutInfo() != null)
			{
				ShapeProperties shapeProperties = textFrame.GetLayoutInfo().GetOrCreateBorders().GetShapeProperties();
				// When key 138 is absent, 133 is written through SetIfChanged. When 138 is
				// present, 133 is written unconditionally with SetValue.
				if (properties[138] == null)
				{
					properties.SetIfChanged(133, shapeProperties.WrapMode());
				}
				else
				{
					properties.SetValue(133, shapeProperties.WrapMode());
				}
				properties.SetValue(135, DrawingConverters.ToAnchorCode(shapeProperties.TextFlow()));
				properties.SetIfChanged(136, DrawingConverters.ToLayoutFlow(shapeProperties.TextOrientation(), textFrame.IsIdeographic()));
				properties.SetValue(189, shapeProperties.IsHorizontal());
				// This comes after the write to key 136 two lines above, so for ideographic shapes
				// this value is the last one written to that key.
				if (escherShape.IsIdeographic())
				{
					properties.SetValue(136, ZenbeMex.Drawing.LayoutFlow.HorizontalIdeographic);
				}
				properties.SetIfChanged(129, shapeProperties.MarginLeft());
				properties.SetIfChanged(130, shapeProperties.MarginTop());
				properties.SetIfChanged(131, shapeProperties.MarginRight());
				properties.SetIfChanged(132, shapeProperties.MarginBottom());
				// Only the AutoFitMarker case writes key 190. For any other borders object the key
				// is left as it was.
				if (shapeProperties.Borders() is AutoFitMarker)
				{
					properties.SetValue(190, true);
				}
			}
			// Effects are written for Shape and TextBox but not for Picture.
			WriteEffects(properties, escherShape);
			break;
		}
		}
		if (escherShape.Paragraph() != ChoiceSetThirteen.NotSet)
		{
			properties.SetIfChanged(772, escherShape.Paragraph());
		}
		// Line, transform and fill are written in that order. For pictures, WriteLineFill may
		// remove key 508, which WriteLineFormat set just before.
		WriteLine(properties, escherShape);
		WriteTransform(properties, escherShape.Transform);
		WriteFill(properties, escherShape.Brush(), false);
	}

	/// <summary>
	/// Only Shadow children are handled; children of other kinds are ignored. A shape with no
	/// children writes nothing here.
	/// </summary>
	private void WriteEffects(DrawingDefaults properties, EscherShapeBase escherShape)
	{
		if (!escherShape.HasChildren())
		{
			return;
		}
		foreach (ChildShapeData item in escherShape.Table())
		{
			switch (item.GetKind())
			{
			case NodeKind7.Shadow:
				WriteShadow(properties, item);
				break;
			}
		}
	}

	private void WriteShadow(DrawingDefaults properties, ChildShapeData effect)
	{
		ShadowFormat shadow = (ShadowFormat)effect;
		properties.SetIfChanged(574, true);
		properties.SetIfChanged(512, ChoiceSetSeven.Rich);
		ColorValue2 color = shadow.GetColor().Resolve(shape.GetThemeResolver(), null);
		// The alpha becomes a fraction before fixed conversion; for example, alpha 128 gives about
		// 0.502. The color is then rebuilt with alpha 255, so key 513 holds an opaque color and
		// the transparency lives only in key 516.
		properties.SetIfChanged(516, UnitConverter.ToFixed((double)color.GetAlpha() / 255.0));
		color = new ColorValue2(byte.MaxValue, color);
		properties.SetIfChanged(513, color);
		// Each offset is GetAngle() times the cosine or sine of GetOffsetX() in radians, truncated
		// toward zero by the int cast. For example, 10 at 0 radians gives offsetX 10 and offsetY
		// 0.
		int offsetX = (int)((double)shadow.GetAngle() * Math.Cos(shadow.GetOffsetX().ToRadians()));
		int offsetY = (int)((double)shadow.GetAngle() * Math.Sin(shadow.GetOffsetX().ToRadians()));
		int scaleX = UnitConverter.ToFixed(shadow.GetScaleX());
		int scaleY = UnitConverter.ToFixed(shadow.GetScaleY());
		// Skews are the tangent of an angle converted to fixed point; for example, 45 degrees
		// gives a tangent of 1 before ToFixed.
		int skewX = UnitConverter.ToFixed(Math.Tan(shadow.GetBlurRadius().ToRadians()));
		int skewY = UnitConverter.ToFixed(Math.Tan(shadow.GetOffsetY().ToRadians()));
		PointF origin = DrawingConverters.ToPointOffset(shadow.GetAlignment());
		properties.SetIfChanged(517, offsetX);
		properties.SetIfChanged(518, offsetY);
		properties.SetIfChanged(521, scaleX);
		properties.SetIfChanged(524, scaleY);
		properties.SetIfChanged(523, skewX);
		properties.SetIfChanged(522, skewY);
		properties.SetIfChanged(528, UnitConverter.ToFixed(origin.X));
		properties.SetIfChanged(529, UnitConverter.ToFixed(origin.Y));
		// Keys 525 and 526 are always written as 0, whatever the shadow holds.
		properties.SetIfChanged(525, 0);
		properties.SetIfChanged(526, 0);
	}

	/// <summary>
	/// The style-resolved line is written first and the shape's own pen second, so the pen's writes
	/// land after the style's on the same keys. A style line with no properties sends false for key
	/// 508 through SetIfNotNull. A pen with properties then sets 508 back to true.
	/// </summary>
	private void WriteLine(DrawingDefaults properties, EscherShapeBase escherShape)
	{
		if (services != null)
		{
			LineFormat lineFormat = services.ResolveParagraphStyle(renderContext);
			if (lineFormat.GetPropertyCount() > 0)
			{
				WriteLineFormat(properties, lineFormat);
			}
			else
			{
				properties.SetIfNotNull(508, false);
			}
		}
		if (escherShape.Pen().GetPropertyCount() > 0)
		{
			WriteLineFormat(properties, escherShape.Pen());
		}
	}

	/// <summary>
	/// Key 508 is set to true before anything else. Width is written only when HasWidth is true,
	/// and a dash style only when the stroke kind is Dash.
	/// </summary>
	private void WriteLineFormat(DrawingDefaults properties, LineFormat line)
	{
		properties.SetValue(508, true);
		if (line.HasWidth())
		{
			properties.SetValue(459, MathUtil.ToInt(line.GetWidth()));
		}
		LineKind lineKind = line.GetDashStroke().GetKind();
		DashStrokeStyle dashStroke;
		switch (lineKind)
		{
		default:
			dashStroke = null;
			break;
		case LineKind.Dash:
			dashStroke = (DashStrokeStyle)line.GetDashStroke();
			break;
		}
		if (dashStroke != null)
		{
			properties.SetIfChanged(462, dashStroke.GetDashStyle());
		}
		properties.SetIfChanged(461, line.GetLineStyle());
		properties.SetIfChanged(505, line.GetLineFlags());
		properties.SetIfChanged(471, line.GetEndCap());
		// The join is skipped only for a miter join whose limit is close to 8. For example, Miter
		// with limit 8 is skipped, Miter with limit 4 is written, and Round is always written.
		if (line.HasJoinStyle() && (line.GetJoinStyle() != ZenbeMex.Drawing.JoinStyle.Miter || !MathUtil.AreClose(line.GetMiterLimit(), 8.0)))
		{
			properties.SetValue(470, line.GetJoinStyle());
		}
		CopyableNode2 startArrow = line.GetStartArrow();
		CloneableNode2 endArrow = line.GetEndArrow();
		// Callouts swap the arrows. For a callout the end arrow fills keys 464, 467 and 466 and
		// the start arrow fills 465, 469 and 468. For all other shapes it is the other way round.
		if (IsCallout(shapeNode.GetPresetShapeType()))
		{
			properties.SetIfChanged(464, endArrow.GetArrowType());
			properties.SetIfChanged(467, endArrow.GetLength());
			properties.SetIfChanged(466, endArrow.GetWidth());
			properties.SetIfChanged(465, startArrow.GetArrowType());
			properties.SetIfChanged(469, startArrow.GetLength());
			properties.SetIfChanged(468, startArrow.GetWidth());
		}
		else
		{
			properties.SetIfChanged(464, startArrow.GetArrowType());
			properties.SetIfChanged(467, startArrow.GetLength());
			properties.SetIfChanged(466, startArrow.GetWidth());
			properties.SetIfChanged(465, endArrow.GetArrowType());
			properties.SetIfChanged(469, endArrow.GetLength());
			properties.SetIfChanged(468, endArrow.GetWidth());
		}
		// A fixed-point miter limit of zero or less is not written.
		int miterLimit = UnitConverter.ToFixed(line.GetMiterLimit());
		if (miterLimit > 0)
		{
			properties.SetValue(460, miterLimit);
		}
		// The line's fill is fetched for ChoiceSetEleven.Line and cast. WriteLineFill acts only on
		// ShadingNode and DefaultFillFormat2 fills.
		WriteLineFill(properties, (FillStyle3)line.GetFill(ChoiceSetEleven.Line));
	}

	/// <summary>
	/// Returns true for exactly 23 preset callout types and false for every other type.
	/// </summary>
	private static bool IsCallout(ShapeType shapeType)
	{
		switch (shapeType)
		{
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
		case ShapeType.WedgeRectCallout:
		case ShapeType.WedgeRRectCallout:
		case ShapeType.WedgeEllipseCallout:
		case ShapeType.LeftArrowCallout:
		case ShapeType.RightArrowCallout:
		case ShapeType.UpArrowCallout:
		case ShapeType.DownArrowCallout:
		case ShapeType.LeftRightArrowCallout:
		case ShapeType.UpDownArrowCallout:
		case ShapeType.QuadArrowCallout:
		case ShapeType.CloudCallout:
			return true;
		}
		return false;
	}

	/// <summary>
	/// A solid line fill writes the line color and opacity first. For a Picture whose resolved line
	/// color is not opaque white, that color becomes four single borders of width 6 under keys 4106
	/// to 4109, and key 508 is removed. Other shapes, and white lines, return after the solid
	/// write.
	/// </summary>
	private void WriteLineFill(DrawingDefaults properties, FillStyle3 fill)
	{
		ShadingNode shading = fill as ShadingNode;
		if (shading != null)
		{
			WriteSolidFill(properties, shading, true);
			ColorValue2 color = shading.Holder().Resolve(shape.GetThemeResolver(), null);
			if (shapeNode.GetShapeType() != ShapeType2.Picture || color == ColorValue2.FromArgb(255, 255, 255, 255))
			{
				return;
			}
			Border border = new Border(LineStyle.Single, 6, color);
			properties.SetValue(4107, border);
			properties.SetValue(4109, border);
			properties.SetValue(4106, border);
			properties.SetValue(4108, border);
			properties.Remove(508);
		}
		if (fill is DefaultFillFormat2)
		{
			properties.SetIfNotNull(508, false);
		}
	}

	/// <summary>
	/// Dispatches on fill type. An Inherited fill is resolved from services through ResolveRunStyle
	/// and written recursively with isPicture false. If the resolved fill is None it is skipped, so
	/// key 443 is not set to false in that case.
	/// </summary>
	private void WriteFill(DrawingDefaults properties, FillStyle3 fill, bool isPicture)
	{
		switch (fill.GetFillType())
		{
		case FillKind.None:
			properties.SetIfChanged(443, false);
			break;
		case FillKind.Picture:
			WritePictureFill(properties, (PictureShape)fill, isPicture);
			break;
		case FillKind.Gradient:
			WriteGradientFill(properties, (GradientFill)fill);
			break;
		case FillKind.Pattern:
			WritePatternFill(properties, (PatternShading)fill);
			break;
		case FillKind.Solid:
			WriteSolidFill(properties, (ShadingNode)fill, false);
			break;
		case FillKind.Inherited:
		{
			if (services == null)
			{
				break;
			}
			FillStyle3 inheritedFill = services.ResolveRunStyle(renderContext);
			if (inheritedFill.GetFillType() != FillKind.None)
			{
				WriteFill(properties, inheritedFill, false);
			}
			break;
		}
		}
	}

	/// <summary>
	/// The color is resolved once. Line fills use keys 452, 448 and 449; shape fills use keys 384,
	/// 385 and 386.
	/// </summary>
	private void WriteSolidFill(DrawingDefaults properties, ShadingNode shading, bool isLine)
	{
		ColorValue2 color = shading.Holder().Resolve(shape.GetThemeResolver(), null);
		if (isLine)
		{
			properties.SetIfChanged(452, OpaqueTier.Solid);
			properties.SetIfChanged(448, color);
			WriteOpacity(449, color.GetAlpha(), properties);
		}
		else
		{
			properties.SetIfChanged(384, ChoiceSetFourteen.Solid);
			properties.SetIfChanged(385, color);
			WriteOpacity(386, color.GetAlpha(), properties);
		}
	}

	/// <summary>
	/// Writes only when alpha is below 255, so a fully opaque color leaves the key unset. For
	/// example, alpha 64 writes ToFixed of about 0.251.
	/// </summary>
	private static void WriteOpacity(int key, int alpha, DrawingDefaults properties)
	{
		if (alpha < 255)
		{
			properties.SetIfChanged(key, UnitConverter.ToFixed((double)alpha / 255.0));
		}
	}

	private static void WritePictureFill(DrawingDefaults properties, PictureShape picture, bool isPicture)
	{
		EmbeddedObjectData2 imageContent = picture.GetImageContent();
		if (imageContent.GetRawDataCopy() != null)
		{
			// The key for the image bytes depends on isPicture: 4102 for picture shapes and 4110
			// for other fills.
			properties.SetIfChanged(isPicture ? 4102 : 4110, imageContent.GetRawDataCopy());
		}
		// Non-picture fills also set key 441 and store the frame's root under key 384.
		if (!isPicture)
		{
			properties.SetValue(441, true);
			properties.SetValue(384, picture.GetFrame().GetRoot());
		}
		if (StringHelper.IsValid(imageContent.GetPath()))
		{
			properties.SetIfChanged(4104, imageContent.GetPath());
		}
		// Tiling can only be true for non-picture fills.
		properties.SetIfChanged(442, !isPicture && picture.IsTiled());
		GradientTransform crop = picture.GetTransform();
		properties.SetIfChanged(258, UnitConverter.ToFixed(crop.GetLeft()));
		properties.SetIfChanged(256, UnitConverter.ToFixed(crop.GetTop()));
		properties.SetIfChanged(259, UnitConverter.ToFixed(crop.GetRight()));
		properties.SetIfChanged(257, UnitConverter.ToFixed(crop.GetBottom()));
		// Grayscale and BiLevel entries set flags. Brightness and contrast pass through ImageData
		// conversions before fixed-point conversion.
		if (imageContent.GetEntries().Count > 0)
		{
			foreach (ElementNode3 item in imageContent.GetEntries())
			{
				switch (item.GetKind())
				{
				case NodeKind3.Grayscale:
					properties.SetIfChanged(317, true);
					break;
				case NodeKind3.BiLevel:
					properties.SetIfChanged(318, true);
					break;
				case NodeKind3.ColorAdjustment:
				{
					ShapeLayout adjustment = (ShapeLayout)item;
					double brightness = adjustment.GetBrightness();
					double contrast = adjustment.GetContrast();
					brightness = ImageData.ToBrightnessValue(brightness);
					contrast = ImageData.ToContrastValue(contrast);
					properties.SetIfChanged(265, UnitConverter.ToFixed(brightness));
					properties.SetIfChanged(264, UnitConverter.ToFixed(contrast));
					break;
				}
				}
			}
		}
		// For a texture frame, the region edges are stored as ints, not fixed values.
		if (picture.GetFrame() is TextureFill textureFill)
		{
			properties.SetIfChanged(446, true);
			GradientTransform region = textureFill.GetRegion();
			properties.SetIfChanged(401, MathUtil.ToInt(region.GetLeft()));
			properties.SetIfChanged(402, MathUtil.ToInt(region.GetTop()));
			properties.SetIfChanged(403, MathUtil.ToInt(region.GetRight()));
			properties.SetIfChanged(404, MathUtil.ToInt(region.GetBottom()));
		}
	}

	/// <summary>
	/// Writes the stops, tiling and foreground color with its opacity. The gradient shape then
	/// decides what goes under key 384: a GradientFill3 writes its own shape type and bounds, and a
	/// PatternFill writes Shade or ShadeScale.
	/// </summary>
	private void WriteGradientFill(DrawingDefaults properties, GradientFill fill)
	{
		properties.SetIfChanged(396, 100);
		properties.SetIfChanged(407, DrawingConverters.ConvertWrapPoints(fill.GetStopList(), shape.GetThemeResolver()));
		properties.SetIfChanged(442, fill.IsTiled());
		ColorValue2 color = fill.ResolveForeColor(renderContext);
		properties.SetIfChanged(385, color);
		WriteOpacity(386, color.GetAlpha(), properties);
		if (fill.GetGradientShape() is GradientFill3 gradientShape)
		{
			properties.SetIfChanged(384, gradientShape.GetShapeType());
			GradientTransform transform = gradientShape.GetTransform();
			properties.SetIfChanged(397, MathUtil.ToInt(transform.GetLeft()));
			properties.SetIfChanged(398, MathUtil.ToInt(transform.GetTop()));
			properties.SetIfChanged(400, MathUtil.ToInt(transform.GetBottom()));
			properties.SetIfChanged(399, MathUtil.ToInt(transform.GetRight()));
		}
		if (fill.GetGradientShape() is PatternFill linearGradient)
		{
			// The value 360 minus the angle in degrees plus 90 is normalized and truncated. For
			// example, an angle of 90 degrees gives 360 before normalizing. A result of exactly
			// 360 leaves key 395 unwritten.
			int angle = (int)MathUtil.NormalizeAngle(360.0 - linearGradient.GetAngle().ToDegrees() + 90.0);
			if (angle != 360)
			{
				properties.SetIfChanged(395, UnitConverter.ToFixed(angle));
			}
			properties.SetIfChanged(384, linearGradient.IsScaled() ? ChoiceSetFourteen.ShadeScale : ChoiceSetFourteen.Shade);
		}
	}

	/// <summary>
	/// The background color goes under key 385 and the foreground color under key 387.
	/// </summary>
	private void WritePatternFill(DrawingDefaults properties, PatternShading pattern)
	{
		properties.SetIfChanged(384, ChoiceSetFourteen.Pattern);
		properties.SetIfChanged(385, pattern.BackgroundFormat().Resolve(shape.GetThemeResolver(), null));
		properties.SetIfChanged(387, pattern.ForegroundFormat().Resolve(shape.GetThemeResolver(), null));
	}

	private static void WriteTransform(DrawingDefaults properties, ShapeTransform2 transform)
	{
		properties.SetIfChanged(4096, transform.GetFlipOrientation());
		int value = ShapeHelper2.ToFixedRotation(transform.GetRotation());
		// A horizontal flip replaces the rotation with its mirror times 65536. For example, 30
		// degrees becomes 330, giving 21626880.
		if (transform.GetFlipOrientation() == ZenbeMex.Drawing.FlipOrientation.Horizontal)
		{
			value = MathUtil.ToInt((int)MathUtil.NormalizeAngle(360.0 - transform.GetRotation().ToDegrees()) * 65536);
		}
		properties.SetIfChanged(4, value);
		properties.SetIfChanged(260, transform.GetWidth());
		properties.SetIfChanged(261, transform.GetHeight());
	}

	/// <summary>
	/// Pairs an empty DefaultRecordSource with a style collection over the shape's document and the
	/// services field, which may be null.
	/// </summary>
	private RenderContext6 CreateRenderContext()
	{
		IColorSource colorSource = new DefaultRecordSource();
		DocumentStyleCollection styles = new DocumentStyleCollection(shape.Document, null);
		return new RenderContext6(colorSource, styles, services);
	}

	private sealed class DefaultRecordSource : IColorSource
	{
	}
}
/// <summary>
/// Passes all of its blocks to the base Renderer merged into a single block. ApplyPageSize is
/// overridden with an empty body, so page size requests change nothing here.
/// </summary>
internal sealed class MultiPageMetafileLayout : Renderer
{
	internal MultiPageMetafileLayout(MultiPageLayout layout, ColorValue2 color, System.Collections.Generic.IReadOnlyCollection<BlockData> blocks)
		: base(layout, color, MergeIntoSingleBlock(blocks))
	{
	}

	/// <summary>
	/// Always returns a one-element list, whatever number of blocks it is given.
	/// </summary>
	private static System.Collections.Generic.IReadOnlyCollection<BlockData> MergeIntoSingleBlock(System.Collections.Generic.IReadOnlyCollection<BlockData> blocks)
	{
		System.Collections.Generic.List<BlockData> list = new System.Collections.Generic.List<BlockData>();
		list.Add(Renderer.MergeBlocks(blocks));
		return list;
	}

	protected override void ApplyPageSize(SizeF size)
	{
	}
}
internal sealed class DirectionMerger : NodeVisitorBase
{
	public static readonly DirectionMerger Instance = new DirectionMerger();

	/// <summary>
	/// The first value popped is the top of the stack. The result is RightToLeft if either operand
	/// is right-to-left, so the stack shrinks by one entry.
	/// </summary>
	public override void MergeDirection(EvalStack stack)
	{
		CoordinateValue first = stack.Pop();
		CoordinateValue second = stack.Pop();
		stack.Push((second.IsRightToLeft() || first.IsRightToLeft()) ? CoordinateValue.RightToLeft : CoordinateValue.LeftToRight);
	}
}
internal abstract class ItemListBase : BatchResult
{
	public abstract Expression3 GetItem(int index);

	public abstract int Count { get; }

	/// <summary>
	/// By default this only forwards to GetItem and adds no checking of its own.
	/// </summary>
	public virtual Expression3 GetItemChecked(int index)
	{
		return GetItem(index);
	}
}
/// <summary>
/// Lays out shapes and stores each result in the caller-supplied dictionary keyed by ShapeBase.
/// Later calls reuse the cached entries.
/// </summary>
internal sealed class ShapeLayoutBuilder : LayoutBase4
{
	private readonly RenderingFlags renderingFlags;

	private readonly IShadingOptions shadingOptions;

	/// <summary>
	/// Created lazily by GetBoundsCalculator on first use.
	/// </summary>
	private BoundsCalculator boundsCalculator;

	private readonly CompatibilityMode compatibilityMode;

	internal ShapeLayoutBuilder(IWarningCallback warningCallback, System.Collections.Generic.IDictionary<ShapeBase, LayoutResult3> layoutCache)
		: this(warningCallback, default(RenderingFlags), default(CompatibilityMode), null, layoutCache)
	{
	}

	internal ShapeLayoutBuilder(IWarningCallback warningCallback, RenderingFlags renderingFlags, CompatibilityMode compatibilityMode, IShadingOptions shadingOptions, System.Collections.Generic.IDictionary<ShapeBase, LayoutResult3> layoutCache)
		: base(warningCallback, layoutCache)
	{
		this.renderingFlags = renderingFlags;
		this.compatibilityMode = compatibilityMode;
		this.shadingOptions = shadingOptions;
	}

	/// <summary>
	/// When the shape belongs to a Document, the layout tracker is updated with layout suspended,
	/// and the previous suspension flag is restored afterwards. The document's own cache and
	/// compatibility mode are then used. Otherwise a fresh dictionary and the default mode are
	/// used. Results are always kept cached.
	/// </summary>
	internal static ShapeGroup BuildShapeLayout(FillSource source)
	{
		ShapeBase shapeBase = source.GetShape();
		System.Collections.Generic.IDictionary<ShapeBase, LayoutResult3> layoutCache = new System.Collections.Generic.Dictionary<ShapeBase, LayoutResult3>();
		CompatibilityMode mode = default(CompatibilityMode);
		if (shapeBase.Document is Document document)
		{
			NodeLayoutTracker tracker = document.GetLayoutTracker(shapeBase.GetStoryType());
			if (tracker != null)
			{
				ShapeBase topLevelShape = shapeBase.GetTopLevelShape();
				bool flag = document.GetLayoutOptions().IsLayoutSuspended();
				document.GetLayoutOptions().SetLayoutSuspended(true);
				tracker.Update(topLevelShape);
				document.GetLayoutOptions().SetLayoutSuspended(flag);
			}
			layoutCache = document.GetShapeLayoutCache();
			mode = document.GetLayoutOptions().GetCompatibilityMode();
		}
		ShapeLayoutBuilder obj = new ShapeLayoutBuilder(shapeBase.Document.WarningCallback, default(RenderingFlags), mode, null, layoutCache);
		return obj.LayoutShape(source, true);
	}

	/// <summary>
	/// A null shape throws ArgumentException. A cache hit returns at once and ignores keepCached.
	/// On a miss the shape is laid out, the group is read back from the cache, and only then is the
	/// entry removed if keepCached is false, so the returned group is still available.
	/// </summary>
	internal ShapeGroup LayoutShape(FillSource source, bool keepCached)
	{
		ShapeBase shapeBase = source.GetShape();
		if (shapeBase == null)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076761584));
		}
		ShapeGroup group = GetCachedGroup(source, true);
		if (group != null)
		{
			return group;
		}
		LayoutIntoCache(shapeBase, source);
		group = GetCachedGroup(source, true);
		if (!keepCached)
		{
			RemoveCachedLayout(shapeBase);
		}
		return group;
	}

	/// <summary>
	/// A null layout is replaced by an empty group with no contour. Every pending shape from the
	/// session is cached as its own layout before the main result is stored.
	/// </summary>
	private void LayoutIntoCache(ShapeBase shapeBase, FillSource source)
	{
		IRenderSession session = CreateSession();
		LayoutResult3 result = ShapeRenderEngine.Layout(shapeBase, session);
		if (result == null)
		{
			result = new LayoutResult3(new ShapeGroup(null));
		}
		else
		{
			ChildNodeCollector.Collect(result.GetGroup());
			result.SetContour(BuildContour(source, shapeBase, result));
		}
		foreach (System.Collections.Generic.KeyValuePair<ShapeBase, Drawable> item in session.GetPendingShapes())
		{
			CacheDrawable(item.Key, item.Value);
		}
		CacheLayout(shapeBase, result);
	}

	/// <summary>
	/// The shading options may be null when the short constructor was used; null is registered as
	/// is.
	/// </summary>
	private IRenderSession CreateSession()
	{
		RenderSession session = new RenderSession();
		session.Register((ILogSink)new WarningCallbackAdapter(WarningCallback));
		session.Register(renderingFlags);
		session.Register(compatibilityMode);
		session.Register(shadingOptions);
		return session;
	}

	/// <summary>
	/// The bounds are computed once and used for the bounds, the content bounds and a rectangular
	/// contour.
	/// </summary>
	private void CacheDrawable(ShapeBase shapeBase, Drawable drawable)
	{
		ShapeGroup group = new ShapeGroup(null);
		group.AppendChild(drawable);
		RectangleF bounds = GetBoundsCalculator().Calculate(group);
		LayoutResult3 value = new LayoutResult3(group);
		value.SetBounds(bounds);
		value.SetContentBounds(bounds);
		value.SetContour(new Contour2(bounds));
		CacheLayout(shapeBase, value);
	}

	/// <summary>
	/// A wrap polygon takes priority. Without one, a geometry is built from the group only if the
	/// source requires a contour; otherwise the result is null.
	/// </summary>
	private Contour2 BuildContour(FillSource source, ShapeBase shapeBase, LayoutResult3 result)
	{
		Contour2 contour = null;
		PointF[] points = GetWrapPolygon(source, shapeBase, result);
		ShapeGeometryBuilder geometryBuilder = ((points == null && source.IsContourRequired()) ? new ShapeGeometryBuilder(WarningCallback) : null);
		if (geometryBuilder != null)
		{
			geometryBuilder.SetShape(result.GetGroup(), result.GetContentBounds());
			return geometryBuilder.GetGeometry();
		}
		if (points != null)
		{
			return new Contour2(points);
		}
		return contour;
	}

	private static PointF[] GetWrapPolygon(FillSource source, ShapeBase shapeBase, LayoutResult3 result)
	{
		if (shapeBase.GetWrapPoints() == null)
		{
			return null;
		}
		PointF[] points = shapeBase.GetWrapPoints();
		RectangleF bounds = GeometryHelper3.GetBounds(points);
		// Empty wrap-point bounds fall back to the rectangle of the laid-out content bounds.
		if (bounds.IsEmpty)
		{
			return GeometryHelper3.ToPolygon(result.GetContentBounds());
		}
		if (shapeBase.HasTextContent() && shapeBase.Rotation == 0.0)
		{
			BoundsCalculator calculator = new BoundsCalculator(false, true);
			RectangleF textBounds = calculator.Calculate(result.GetGroup());
			// Applies only to an unrotated, unfilled and unstroked Shape with text, and only when
			// a contour is required. Other cases fall through to the scaling below.
			if (source.IsContourRequired() && shapeBase is Shape shape && shape.HasTextContent() && !shape.Filled && !shape.Stroked)
			{
				return GeometryHelper3.ToPolygon(GetTextArea(shape, textBounds));
			}
		}
		float width = shapeBase.GetSizeInPoints().Width;
		float height = shapeBase.GetSizeInPoints().Height;
		TextFrameShape textFrame = shapeBase.GetTextFrame();
		if (textFrame != null)
		{
			// Wrap-none takes its width from the text frame's layout bounds, and a form field
			// takes its height from them.
			if (textFrame.IsWrapNone())
			{
				bounds = textFrame.GetLayoutInfo().GetBounds();
				width = bounds.Width;
			}
			if (textFrame.HasFormField())
			{
				bounds = textFrame.GetLayoutInfo().GetBounds();
				height = bounds.Height;
			}
		}
		// Maps wrap points onto the shape's size, rotating about the centre. Tracing x = 21600:
		// minus 10800 gives 10800, times scaleX, then plus scaleX times 10800, which equals the
		// width. TransformPoints rewrites the array it is given, and that same array is returned.
		TransformMatrix matrix = new TransformMatrix();
		float center = 10800f;
		float scaleX = width / 21600f;
		float scaleY = height / 21600f;
		matrix.Translate(0f - center, 0f - center, System.Drawing.Drawing2D.MatrixOrder.Append);
		matrix.Scale(scaleX, scaleY, System.Drawing.Drawing2D.MatrixOrder.Append);
		matrix.Rotate((float)shapeBase.Rotation, System.Drawing.Drawing2D.MatrixOrder.Append);
		matrix.Translate(scaleX * center, scaleY * center, System.Drawing.Drawing2D.MatrixOrder.Append);
		matrix.TransformPoints(points);
		return points;
	}

	/// <summary>
	/// Only TextBox and Rectangle shapes whose margins fit get a tight area. For example, height
	/// 100 with top and bottom margins of 5 gives an inner height of 90. Text 40 high plus 6 before
	/// and 4 after gives 50, and the minimum, 50, is used.
	/// </summary>
	private static RectangleF GetTextArea(Shape shape, RectangleF textBounds)
	{
		bool isTextContainer = shape.ShapeType == ShapeType.TextBox || shape.ShapeType == ShapeType.Rectangle;
		float marginLeft = (float)shape.TextBox.InternalMarginLeft;
		float marginTop = (float)shape.TextBox.InternalMarginTop;
		float marginRight = (float)shape.TextBox.InternalMarginRight;
		float marginBottom = (float)shape.TextBox.InternalMarginBottom;
		// Each margin counts once, both here and in the returned width.
		bool marginsFit = marginTop + marginBottom < (float)shape.Height && marginLeft + marginRight < (float)shape.Width;
		if (isTextContainer & marginsFit)
		{
			// Missing first or last paragraphs count as zero spacing.
			float spaceBefore = ((shape.FirstParagraph != null) ? ((float)shape.FirstParagraph.ParagraphFormat.SpaceBefore) : 0f);
			float spaceAfter = ((shape.LastParagraph != null) ? ((float)shape.LastParagraph.ParagraphFormat.SpaceAfter) : 0f);
			float contentHeight = textBounds.Height + spaceBefore + spaceAfter;
			float innerHeight = (float)((double)shape.Height - (double)marginTop - (double)marginBottom);
			return new RectangleF((float)shape.GetAbsoluteLeft() + marginLeft, textBounds.Y - marginTop - spaceBefore, (float)((double)shape.Width - (double)marginRight - (double)marginLeft), MathUtil.Min(contentHeight, innerHeight));
		}
		return new RectangleF((float)shape.GetAbsoluteLeft(), (float)shape.GetAbsoluteTop(), (float)shape.Width, (float)shape.Height);
	}

	/// <summary>
	/// Created once and reused by every later CacheDrawable call on this builder.
	/// </summary>
	private BoundsCalculator GetBoundsCalculator()
	{
		if (boundsCalculator == null)
		{
			boundsCalculator = new BoundsCalculator();
		}
		return boundsCalculator;
	}
}
/// <summary>
/// Wraps a RawSource. GetPrevious delegates to it, and Archive decodes the source data again with
/// AsnDecoder on every call.
/// </summary>
internal sealed class DocumentPositionAdapter : IParagraphWalker, IArchiveHolder
{
	private readonly RawSource source;

	internal DocumentPositionAdapter(RawSource source)
	{
		this.source = source;
	}

	public IArchiveHolder GetPrevious()
	{
		return source.GetPreviousHolder();
	}

	public AsnObject Archive()
	{
		return AsnDecoder.Decode(source.GetData());
	}
}
