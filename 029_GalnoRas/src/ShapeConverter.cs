/*
 * Turns a slide shape into CSS: rules added to a shared property collection, plus declarations for
 * position, size, fill, line, rotation and geometry. ConvertShapeWithStyles validates its inputs,
 * marks the element, and asks GetOrCreateRule for a rule shared by shapes with the same
 * placeholder key or name. In PerShape mode it also gives the element a generated id and adds a
 * rule of its own under that id. CreateDeclarations builds the box and look of one shape, and
 * WriteGeometry stands on its own, adding corner radii, a clip path or a rendered SVG background
 * according to the shape type.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

internal static class ShapeConverter
{
	internal static DeclarationCollection ConvertShapeWithStyles(Aspose.Slides.IShape shape, ElementNode2 element, PropertyCollection rules, DrawingMode mode, bool addModeName)
	{
		if (shape == null)
		{
			throw new ArgumentNullException("shape", StringTable.Lookup(678708128));
		}
		if (element == null)
		{
			throw new ArgumentNullException("conversionContext", StringTable.Lookup(678710728));
		}
		if (rules == null)
		{
			throw new ArgumentNullException("rules", StringTable.Lookup(678710541));
		}
		// When asked, the mode's display name is added through the element's attribute index view
		// before any rule is built.
		if (addModeName)
		{
			element.Attributes().GetIndexView().AddOrUpdateCustomProperty(ValueNames.GetDisplayName(mode));
		}
		// Text holders get a StyleValueList display value only in modes ordered before PerShape in
		// the enum.
		if (shape.IsTextHolder && mode < DrawingMode.PerShape)
		{
			element.Attributes().ReplaceOrAdd(new StyleValueList(DisplayValue.Value1));
		}
		DeclarationCollection styles = GetOrCreateRule(shape, element, rules, mode);
		// Outside PerShape mode the shared rule's declarations are the result, and no id-based
		// rule is made.
		if (mode != DrawingMode.PerShape)
		{
			return styles;
		}
		// PerShape: the generated name goes on the element's attribute index view and becomes the
		// selector of a rule holding this shape's own declarations.
		string id = element.GenerateName();
		element.Attributes().GetIndexView().AddOrUpdateCustomProperty(id);
		DeclarationCollection declarations = CreateDeclarations(shape, element);
		// GetOrCreateRule returns an empty collection for non-placeholder shapes in PerShape mode,
		// so those shapes land here with their full declarations. Placeholders keep a shared rule,
		// and their own rule gets the result of Except on the shared and own declarations.
		if (styles == null || styles.IsEmpty())
		{
			rules.Add(new NodeReference(new ElementName(id), declarations));
			return declarations;
		}
		DeclarationCollection merged = DeclarationCollection.Except(styles, declarations);
		rules.Add(new NodeReference(new ElementName(id), merged));
		return merged;
	}

	private static DeclarationCollection GetOrCreateRule(Aspose.Slides.IShape shape, Node2 node, PropertyCollection rules, DrawingMode mode)
	{
		// Double quotes in the shape name become single quotes before the name is used in a rule.
		string name = shape.Name.Replace('"', '\'');
		ClassRule rule;
		// Placeholders share one rule per orientation, size, type and index, with each enum cast
		// to sbyte; for example, values 0, 1 and 2 with index 3 give "placeholder-0-1-2-3".
		if (shape.Placeholder != null)
		{
			rule = FontFamilyName.MonospaceFromName($"placeholder-{(sbyte)shape.Placeholder.Orientation}-{(sbyte)shape.Placeholder.Size}-{(sbyte)shape.Placeholder.Type}-{shape.Placeholder.Index}");
			node.Attributes().ReplaceOrAdd(FontFamilyName.SansSerifFromName(name));
		}
		else
		{
			// Other shapes use their name, or "placeholder-" plus a generated node name when the
			// name is empty.
			rule = ((!string.IsNullOrEmpty(name)) ? FontFamilyName.SansSerifFromName(name) : FontFamilyName.SansSerifFromName($"placeholder-{node.GenerateName()}"));
			// In PerShape mode the named rule is attached to the node but no shared rule is
			// stored, and the empty collection tells the caller to use the per-shape declarations
			// alone.
			if (mode == DrawingMode.PerShape)
			{
				node.Attributes().ReplaceOrAdd(rule);
				return new DeclarationCollection();
			}
		}
		node.Attributes().ReplaceOrAdd(rule);
		// The selector combines the rule's CSS text and value text as [id='...'].... An existing
		// rule with the same selector is reused, so the first shape to reach it sets the
		// declarations that later shapes with the same key share.
		ComponentSequence id = new ComponentSequence(new IOwned[] { new NamedToken($"[id='{rule.ToCss()}'].{rule.GetValueText()}") });
		if (rules.GetItem(id, false) != null)
		{
			return rules.GetItem(id, false).Children();
		}
		DeclarationCollection declarations = CreateDeclarations(shape, node);
		rules.Add(new NodeReference(id, declarations));
		return declarations;
	}

	private static DeclarationCollection CreateDeclarations(Aspose.Slides.IShape shape, Node2 node)
	{
		// Declarations are built in a fixed order: absolute position, effective fill, z-index from
		// ZOrderPosition, then X, Y, height and width in points, the effective line format, and
		// finally a rotation transform in degrees.
		DeclarationCollection declarations = new DeclarationCollection();
		declarations.AddOrReplace(PositionKeyword.Absolute);
		FillConverter.AppendFill(shape.FillFormat.GetEffective(), declarations, node);
		declarations.AddOrReplace(ZIndexValue.FromNumber(shape.ZOrderPosition));
		declarations.AddOrReplace(LeftOffsetItem.FromValue(CssLength2.FromValue(shape.X, CssLength2.Unit.Point)));
		declarations.AddOrReplace(LengthValue.FromLength(CssLength2.FromValue(shape.Y, CssLength2.Unit.Point)));
		declarations.AddOrReplace(HeightValue.FromLength(CssLength2.FromValue(shape.Height, CssLength2.Unit.Point)));
		declarations.AddOrReplace(TokenKind.FromLength(CssLength2.FromValue(shape.Width, CssLength2.Unit.Point)));
		LineFormatConverter.ConvertLineFormat(shape.LineFormat.GetEffective(), declarations);
		declarations.AddOrReplace(new TransformValue(new WrappedValue(AngleConverter.FromValue(shape.Rotation, AngleConverter.Unit.Degree))));
		return declarations;
	}

	internal static void WriteGeometry(Aspose.Slides.IGeometryShape shape, DeclarationCollection declarations)
	{
		// Each shape type picks one treatment and returns. Plain rectangles and action buttons get
		// nothing, rounded rectangles get corner radii from GetCornerRadius, and the long list of
		// complex outlines is rendered to an SVG background. Ellipses get 50% radii, and any type
		// not listed falls through to the clip path after the switch.
		switch (shape.ShapeType)
		{
		case Aspose.Slides.ShapeType.NotDefined:
		case Aspose.Slides.ShapeType.Rectangle:
		case Aspose.Slides.ShapeType.BlankButton:
		case Aspose.Slides.ShapeType.HomeButton:
		case Aspose.Slides.ShapeType.HelpButton:
		case Aspose.Slides.ShapeType.InformationButton:
		case Aspose.Slides.ShapeType.ForwardOrNextButton:
		case Aspose.Slides.ShapeType.BackOrPreviousButton:
		case Aspose.Slides.ShapeType.EndButton:
		case Aspose.Slides.ShapeType.BeginningButton:
		case Aspose.Slides.ShapeType.ReturnButton:
		case Aspose.Slides.ShapeType.DocumentButton:
		case Aspose.Slides.ShapeType.SoundButton:
		case Aspose.Slides.ShapeType.MovieButton:
			return;
		// All four corners get the same radius, computed from the first adjustment value.
		case Aspose.Slides.ShapeType.RoundCornerRectangle:
		{
			float radius = GetCornerRadius(shape);
			declarations.AddOrReplace(BorderBottomLeftRadius.FromFlags(ValueRange.Single(CssLength2.FromValue(radius, CssLength2.Unit.Point))));
			declarations.AddOrReplace(BorderRadiusValue.FromStyle(ValueRange.Single(CssLength2.FromValue(radius, CssLength2.Unit.Point))));
			declarations.AddOrReplace(TopRightRadius.FromUnit(ValueRange.Single(CssLength2.FromValue(radius, CssLength2.Unit.Point))));
			declarations.AddOrReplace(BorderTopLeftRadius.FromKind(ValueRange.Single(CssLength2.FromValue(radius, CssLength2.Unit.Point))));
			return;
		}
		// The single-rounded, same-side, diagonal and snip-round rectangles combine a clip path
		// taken from the outline with radii on only the corners each case sets.
		case Aspose.Slides.ShapeType.OneRoundCornerRectangle:
		{
			AppendClipPath(shape, declarations);
			float radius = GetCornerRadius(shape);
			declarations.AddOrReplace(TopRightRadius.FromUnit(ValueRange.Single(CssLength2.FromValue(radius, CssLength2.Unit.Point))));
			return;
		}
		case Aspose.Slides.ShapeType.TwoSamesideRoundCornerRectangle:
		{
			AppendClipPath(shape, declarations);
			float radius = GetCornerRadius(shape);
			declarations.AddOrReplace(TopRightRadius.FromUnit(ValueRange.Single(CssLength2.FromValue(radius, CssLength2.Unit.Point))));
			declarations.AddOrReplace(BorderTopLeftRadius.FromKind(ValueRange.Single(CssLength2.FromValue(radius, CssLength2.Unit.Point))));
			return;
		}
		case Aspose.Slides.ShapeType.TwoDiagonalRoundCornerRectangle:
		{
			AppendClipPath(shape, declarations);
			float radius = GetCornerRadius(shape);
			declarations.AddOrReplace(BorderTopLeftRadius.FromKind(ValueRange.Single(CssLength2.FromValue(radius, CssLength2.Unit.Point))));
			declarations.AddOrReplace(BorderRadiusValue.FromStyle(ValueRange.Single(CssLength2.FromValue(radius, CssLength2.Unit.Point))));
			return;
		}
		case Aspose.Slides.ShapeType.OneSnipOneRoundCornerRectangle:
		{
			AppendClipPath(shape, declarations);
			float radius = GetCornerRadius(shape);
			declarations.AddOrReplace(BorderTopLeftRadius.FromKind(ValueRange.Single(CssLength2.FromValue(radius, CssLength2.Unit.Point))));
			return;
		}
		// These types get the shape itself rendered as an SVG background image instead of radii or
		// a clip path.
		case Aspose.Slides.ShapeType.Plaque:
		case Aspose.Slides.ShapeType.Teardrop:
		case Aspose.Slides.ShapeType.Pie:
		case Aspose.Slides.ShapeType.BlockArc:
		case Aspose.Slides.ShapeType.Donut:
		case Aspose.Slides.ShapeType.NoSmoking:
		case Aspose.Slides.ShapeType.StripedRightArrow:
		case Aspose.Slides.ShapeType.NotchedRightArrow:
		case Aspose.Slides.ShapeType.BentUpArrow:
		case Aspose.Slides.ShapeType.LeftRightArrow:
		case Aspose.Slides.ShapeType.LeftUpArrow:
		case Aspose.Slides.ShapeType.BentArrow:
		case Aspose.Slides.ShapeType.UTurnArrow:
		case Aspose.Slides.ShapeType.CircularArrow:
		case Aspose.Slides.ShapeType.CurvedRightArrow:
		case Aspose.Slides.ShapeType.CurvedLeftArrow:
		case Aspose.Slides.ShapeType.CurvedUpArrow:
		case Aspose.Slides.ShapeType.CurvedDownArrow:
		case Aspose.Slides.ShapeType.Cube:
		case Aspose.Slides.ShapeType.Can:
		case Aspose.Slides.ShapeType.Heart:
		case Aspose.Slides.ShapeType.Sun:
		case Aspose.Slides.ShapeType.Moon:
		case Aspose.Slides.ShapeType.SmileyFace:
		case Aspose.Slides.ShapeType.FoldedCorner:
		case Aspose.Slides.ShapeType.Bevel:
		case Aspose.Slides.ShapeType.Frame:
		case Aspose.Slides.ShapeType.HalfFrame:
		case Aspose.Slides.ShapeType.Corner:
		case Aspose.Slides.ShapeType.DiagonalStripe:
		case Aspose.Slides.ShapeType.Chord:
		case Aspose.Slides.ShapeType.CurvedArc:
		case Aspose.Slides.ShapeType.LeftBracket:
		case Aspose.Slides.ShapeType.RightBracket:
		case Aspose.Slides.ShapeType.LeftBrace:
		case Aspose.Slides.ShapeType.RightBrace:
		case Aspose.Slides.ShapeType.BracketPair:
		case Aspose.Slides.ShapeType.BracePair:
		case Aspose.Slides.ShapeType.Callout1:
		case Aspose.Slides.ShapeType.Callout2:
		case Aspose.Slides.ShapeType.Callout3:
		case Aspose.Slides.ShapeType.Callout1WithAccent:
		case Aspose.Slides.ShapeType.Callout2WithAccent:
		case Aspose.Slides.ShapeType.Callout3WithAccent:
		case Aspose.Slides.ShapeType.Callout1WithBorder:
		case Aspose.Slides.ShapeType.Callout2WithBorder:
		case Aspose.Slides.ShapeType.Callout3WithBorder:
		case Aspose.Slides.ShapeType.Callout1WithBorderAndAccent:
		case Aspose.Slides.ShapeType.Callout2WithBorderAndAccent:
		case Aspose.Slides.ShapeType.Callout3WithBorderAndAccent:
		case Aspose.Slides.ShapeType.CalloutWedgeRectangle:
		case Aspose.Slides.ShapeType.CalloutWedgeRoundRectangle:
		case Aspose.Slides.ShapeType.CalloutWedgeEllipse:
		case Aspose.Slides.ShapeType.CalloutCloud:
		case Aspose.Slides.ShapeType.Cloud:
		case Aspose.Slides.ShapeType.Ribbon:
		case Aspose.Slides.ShapeType.Ribbon2:
		case Aspose.Slides.ShapeType.EllipseRibbon:
		case Aspose.Slides.ShapeType.EllipseRibbon2:
		case Aspose.Slides.ShapeType.VerticalScroll:
		case Aspose.Slides.ShapeType.HorizontalScroll:
		case Aspose.Slides.ShapeType.Wave:
		case Aspose.Slides.ShapeType.DoubleWave:
		case Aspose.Slides.ShapeType.PredefinedProcessFlow:
		case Aspose.Slides.ShapeType.InternalStorageFlow:
		case Aspose.Slides.ShapeType.DocumentFlow:
		case Aspose.Slides.ShapeType.MultiDocumentFlow:
		case Aspose.Slides.ShapeType.TerminatorFlow:
		case Aspose.Slides.ShapeType.PunchedTapeFlow:
		case Aspose.Slides.ShapeType.SummingJunctionFlow:
		case Aspose.Slides.ShapeType.OrFlow:
		case Aspose.Slides.ShapeType.CollateFlow:
		case Aspose.Slides.ShapeType.SortFlow:
		case Aspose.Slides.ShapeType.OnlineStorageFlow:
		case Aspose.Slides.ShapeType.MagneticTapeFlow:
		case Aspose.Slides.ShapeType.MagneticDiskFlow:
		case Aspose.Slides.ShapeType.MagneticDrumFlow:
		case Aspose.Slides.ShapeType.DisplayFlow:
		case Aspose.Slides.ShapeType.AlternateProcessFlow:
		case Aspose.Slides.ShapeType.DivideMath:
		case Aspose.Slides.ShapeType.EqualMath:
		case Aspose.Slides.ShapeType.NotEqualMath:
			AppendSvgBackground(shape, declarations);
			return;
		// A 50% radius on every corner makes the box an ellipse.
		case Aspose.Slides.ShapeType.Ellipse:
		case Aspose.Slides.ShapeType.ConnectorFlow:
		{
			ValueRange radius = ValueRange.Single(CssLength2.FromValue(50, CssLength2.Unit.Percent));
			declarations.AddOrReplace(new BorderRadius(radius, radius, radius, radius));
			return;
		}
		case Aspose.Slides.ShapeType.DelayFlow:
			// With horizontal flip set, the 50% radii go on the two left corners (bottom-left and
			// top-left); otherwise they go on the BorderRadiusValue and top-right corners.
			if (((Aspose.Slides.IShape)shape).RawFrame.FlipH == Aspose.Slides.NullableBool.True)
			{
				declarations.AddOrReplace(BorderBottomLeftRadius.FromFlags(ValueRange.Single(CssLength2.FromValue(50, CssLength2.Unit.Percent))));
				declarations.AddOrReplace(BorderTopLeftRadius.FromKind(ValueRange.Single(CssLength2.FromValue(50, CssLength2.Unit.Percent))));
				return;
			}
			declarations.AddOrReplace(BorderRadiusValue.FromStyle(ValueRange.Single(CssLength2.FromValue(50, CssLength2.Unit.Percent))));
			declarations.AddOrReplace(TopRightRadius.FromUnit(ValueRange.Single(CssLength2.FromValue(50, CssLength2.Unit.Percent))));
			return;
		}
		AppendClipPath(shape, declarations);
	}

	private static void AppendSvgBackground(Aspose.Slides.IShape shape, DeclarationCollection declarations)
	{
		// The auto shape's text is cleared on the shape itself before rendering, so the text is
		// not drawn into the image, and the text frame stays empty afterwards.
		Aspose.Slides.IAutoShape autoShape = shape as Aspose.Slides.IAutoShape;
		if (autoShape != null && autoShape.TextFrame != null)
		{
			autoShape.TextFrame.Text = string.Empty;
		}
		Stream stream = new MemoryStream();
		Aspose.Slides.Export.ISVGOptions options = new Aspose.Slides.Export.SVGOptions();
		shape.WriteAsSvg(stream, options);
		// Writing leaves the stream at its end; rewinding lets the source read the SVG from byte
		// 0.
		stream.Position = 0L;
		try
		{
			// The source is named by the current UTC file time and typed image/svg+xml, and the
			// background is sized to contain, with no repeat and the default color.
			BackgroundStyle value = new BackgroundStyle(new ResourceContainer(new TextDocumentSource(DateTime.Now.ToFileTimeUtc().ToString(), stream, false)), CssValueList.CreateFromParts("image/svg+xml", "image/svg+xml"), BackgroundSize.Contain, BackgroundRepeat.NoRepeatNoRepeat, ColorSetting.Default);
			declarations.AddOrReplace(value);
		}
		catch (ArgumentOutOfRangeException)
		{
			// Only this failure disposes the stream here; on success the stream is not disposed in
			// this method.
			stream.Dispose();
		}
	}

	private static float GetCornerRadius(Aspose.Slides.IGeometryShape shape)
	{
		// No adjustments means square corners (radius 0).
		if (((ICollection)shape.Adjustments).Count == 0)
		{
			return 0f;
		}
		Aspose.Slides.IAdjustValue adjustment = shape.Adjustments[0];
		// A non-zero AngleValue (magnitude at least 1E-05) turns on the radius, which is RawValue
		// / 100000 times the shorter side. For RawValue 16667 on a 200 x 100 shape, 0.16667 * 100
		// gives about 16.67 pt; an AngleValue near zero gives 0.
		if (!(Math.Abs(adjustment.AngleValue) < 1E-05))
		{
			if (!(((Aspose.Slides.IShape)shape).Width < ((Aspose.Slides.IShape)shape).Height))
			{
				return adjustment.RawValue / 100000f * ((Aspose.Slides.IShape)shape).Height;
			}
			return adjustment.RawValue / 100000f * ((Aspose.Slides.IShape)shape).Width;
		}
		return 0f;
	}

	private static void AppendClipPath(Aspose.Slides.IGeometryShape shape, DeclarationCollection declarations)
	{
		// Only the first shape element's path is used, and nothing is added when it has no points.
		Aspose.Slides.ShapeElement shapeElement = (Aspose.Slides.ShapeElement)shape.CreateShapeElements()[0];
		if (shapeElement.PathPoints.Length >= 1)
		{
			float width = ((Aspose.Slides.IShape)shape).Width;
			float height = ((Aspose.Slides.IShape)shape).Height;
			float valsaVo = ((Aspose.Slides.IShape)shape).Frame.X;
			float shapeY = ((Aspose.Slides.IShape)shape).Frame.Y;
			FillRuleGroup group = new FillRuleGroup(ValuePair2.Empty);
			PointF[] pathPoints = shapeElement.PathPoints;
			foreach (PointF point in pathPoints)
			{
				// Points become percentages of the frame, measured from its origin and rounded to
				// four decimals; with frame X 100 and width 200, a point at X 150 gives 25%.
				double x = Math.Round((point.X - valsaVo) / width * 100f, 4);
				double y = Math.Round((point.Y - shapeY) / height * 100f, 4);
				group.GetShapes().Add(ValuePair2.Create(CssLength2.FromValue(x, CssLength2.Unit.Percent), CssLength2.FromValue(y, CssLength2.Unit.Percent)));
			}
			// With two or more points, the first one is dropped before the polygon is written; a
			// single point is kept.
			if (group.GetShapes().Count > 1)
			{
				group.GetShapes().RemoveAt(0);
			}
			declarations.AddOrReplace(ClipPath.FromShape(group));
		}
	}
}
