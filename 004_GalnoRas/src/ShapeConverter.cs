/*
 * Turns slide shapes into positioned HTML elements plus CSS rules. ConvertShape checks its
 * arguments and tags the element. Through ResolveShapeStyle, shapes with the same placeholder key
 * or name share one attribute-selector rule, and an existing rule is reused. In text render
 * context it also adds a class rule for this element. BuildShapeStyle produces position, size,
 * fill, line and rotation declarations. AddGeometryStyle adds corner radii, a clip-path polygon or
 * an SVG background, depending on the shape type.
 */
using System;
using System.Collections;
using System.IO;
using Aspose.Slides;
using Aspose.Slides.Export;

internal static class ShapeConverter
{
    /// <summary>
    /// Returns the shared rule's block outside text context. In text context it returns whatever
    /// was written under the element's class: the full shape style or the subtracted block.
    /// </summary>
    internal static DeclarationBlock ConvertShape(Aspose.Slides.IShape shape, ParentElement shapeElement, CssStyleSheet outputStylesheet, RenderContext3 renderContext, bool addBackgroundClass)
    {
        if (null == shape)
        {
            throw new ArgumentNullException("shape", "Internal error - Input element image stream cannot be NULL");
        }

        if (null == shapeElement)
        {
            throw new ArgumentNullException("shapeElement", "Internal error - Destination HTML element is NULL");
        }

        if (null == outputStylesheet)
        {
            throw new ArgumentNullException("outputStylesheet", "Internal error - Destination stylesheet is NULL");
        }

        if (addBackgroundClass)
        {
            // The background class name is derived from the render context passed in.
            shapeElement.GetAttributes().GetClassList().Add(BackgroundNames.GetBackgroundName(renderContext));
        }
        // Text-holder shapes get display none in every context ordered below Text in the enum, so
        // the element is not shown in those passes.
        if (shape.IsTextHolder && renderContext < RenderContext3.Text)
        {
            shapeElement.GetAttributes().SetAttribute(new StyleAttribute(DisplayType.None));
        }
        // The shared rule is resolved in every context. Only the text context goes on to add a
        // per-element class rule.
        var shapeStyle = ResolveShapeStyle(shape, shapeElement, outputStylesheet, renderContext);
        if (renderContext != RenderContext3.Text)
        {
            return shapeStyle;
        }
            
        // The element's own selector doubles as its class name.
        var className = shapeElement.GetSelector();
            
        shapeElement.GetAttributes().GetClassList().Add(className);

        DeclarationBlock classStyle = BuildShapeStyle(shape, shapeElement);
        
        // For a non-placeholder shape in text context, ResolveShapeStyle creates no shared rule
        // and returns a newly created block, so the full style is written under the class.
        if (shapeStyle == null || shapeStyle.IsEmpty())
        {
            outputStylesheet.Add(new SelectorRule(new ClassSelector(className), classStyle));
            return classStyle;
        }

        // When a shared rule exists, only the result of DeclarationBlock.Subtract over the shared
        // and own styles is written under the class and returned.
        DeclarationBlock difference = DeclarationBlock.Subtract(shapeStyle, classStyle);
        outputStylesheet.Add(new SelectorRule(new ClassSelector(className), difference));
        return difference;
    }

    /// <summary>
    /// Renders a <see cref="IShape"/> shape element
    /// </summary>
    private static DeclarationBlock ResolveShapeStyle(Aspose.Slides.IShape shape, CssNodeBase shapeElement, CssStyleSheet outputStylesheet, RenderContext3 renderContext)
    {
        // Double quotes become single quotes before the name is used as a lookup key, since the
        // marker value ends up inside double quotes in the attribute selector below.
        string shapeName = shape.Name.Replace('"', '\'');
        AttributeBase marker;
        if (shape.Placeholder != null)
        {
            // Placeholder shapes are keyed by orientation, size, type and index joined with
            // semicolons, each enum cast to its signed byte value. Example: values 0, 0, 2 and
            // index 1 give "0;0;2;1". Shapes with equal keys share one marker and so one rule.
            marker = ShapeMarker.FindByPlaceholder(string.Format("{0};{1};{2};{3}", (sbyte) shape.Placeholder.Orientation, (sbyte) shape.Placeholder.Size, (sbyte) shape.Placeholder.Type, shape.Placeholder.Index));
            // The shape-name marker is set on the element here, before the placeholder marker is
            // set further down.
            shapeElement.GetAttributes().SetAttribute(ShapeMarker.FindByShapeName(shapeName));
        }
        else
        {
            // Unnamed shapes fall back to a key of "Freeform:" followed by the element's selector.
            marker = string.IsNullOrEmpty(shapeName) ? ShapeMarker.FindByShapeName(string.Format("Freeform:{0}", shapeElement.GetSelector())) : ShapeMarker.FindByShapeName(shapeName);
            // In text context, a non-placeholder shape only receives its marker attribute. No
            // shared rule is created.
            if (renderContext == RenderContext3.Text)
            {
                shapeElement.GetAttributes().SetAttribute(marker);
                return new DeclarationBlock();
            }
        }
        shapeElement.GetAttributes().SetAttribute(marker);
        // The shared selector matches elements by marker attribute and value, written as
        // [attribute="value"].
        var selector = new GroupedSelector(new ISelector[]{new TextValue3(string.Format("[{0}=\"{1}\"]", marker.ToText(), marker.GetValue()))});
        // The first shape to reach a marker defines the rule. Later shapes with the same marker
        // get that existing block back, and their own position and fill are not written to the
        // stylesheet here.
        if (outputStylesheet.SelectRuleSet(selector, false) != null)
        {
            return outputStylesheet.SelectRuleSet(selector, false).GetDeclarationBlock();
        }
        DeclarationBlock style = BuildShapeStyle(shape, shapeElement);
        outputStylesheet.Add(new SelectorRule(selector, style));
        return style;
    }

    private static DeclarationBlock BuildShapeStyle(Aspose.Slides.IShape shape, CssNodeBase shapeElement)
    {
        // X, Y, Height and Width each go in as point lengths, so a shape at X 72 gets a left
        // offset of 72pt. Fill and line come from the shape's effective formats rather than only
        // its locally set values.
        var style = new DeclarationBlock();
        style.SetDeclaration(CssPosition2.Absolute);
        ShapeFillBuilder.AppendFill((IFillParamSource) shape.FillFormat.GetEffective(), style, shapeElement);
        style.SetDeclaration(ZIndexValue.FromNumber(shape.ZOrderPosition));
        style.SetDeclaration(LeftValue.FromLength(CssLength2.Create(shape.X, CssLength2.Unit.Point)));
        style.SetDeclaration(SizeValue.FromLength(CssLength2.Create(shape.Y, CssLength2.Unit.Point)));
        style.SetDeclaration(CssLength4.FromLength(CssLength2.Create(shape.Height, CssLength2.Unit.Point)));
        style.SetDeclaration(WidthValue.FromLength(CssLength2.Create(shape.Width, CssLength2.Unit.Point)));
        LineFormatWriter.AppendLineFormat(shape.LineFormat.GetEffective(), style);
        // Rotation is written in degrees as a CSS transform, so Rotation 90 gives a 90-degree
        // rotate.
        style.SetDeclaration(new TransformValue2(new Rotation2(CssAngle.Create(shape.Rotation, CssAngle.Unit.Degrees))));
        return style;
    }

    /// <summary>
    /// Applying <see cref="IGeometryShape"/> values
    /// </summary>
    /// <param name="shape"><see cref="IGeometryShape"/> object</param>
    /// <param name="style"><see cref="DeclarationBlock"/> object</param>
    internal static void AddGeometryStyle(Aspose.Slides.IGeometryShape shape, DeclarationBlock style)
    {
        float radius;
        LengthPair2 half;

        #region Shape switch

        // Each case returns after adding its declarations. Only shape types without a case fall
        // through to the generic clip-path polygon after the switch.
        switch (shape.ShapeType)
        {
            // Plain rectangles and action buttons need nothing beyond the box from
            // BuildShapeStyle.
            case ShapeType.NotDefined:
            case ShapeType.Rectangle:
            case ShapeType.BlankButton:
            case ShapeType.HomeButton:
            case ShapeType.HelpButton:
            case ShapeType.InformationButton:
            case ShapeType.ForwardOrNextButton:
            case ShapeType.BackOrPreviousButton:
            case ShapeType.EndButton:
            case ShapeType.BeginningButton:
            case ShapeType.ReturnButton:
            case ShapeType.DocumentButton:
            case ShapeType.SoundButton:
            case ShapeType.MovieButton:
                return;
            // All four corners get the same radius, derived from the first adjustment value.
            case ShapeType.RoundCornerRectangle:
                radius = GetCornerRadius(shape);
                style.SetDeclaration(BorderBottomLeftRadius.Create(LengthPair2.FromUniform(CssLength2.Create(radius, CssLength2.Unit.Point))));
                style.SetDeclaration(BorderBottomRightRadiusValue.Create(LengthPair2.FromUniform(CssLength2.Create(radius, CssLength2.Unit.Point))));
                style.SetDeclaration(BorderTopRightRadius.Create(LengthPair2.FromUniform(CssLength2.Create(radius, CssLength2.Unit.Point))));
                style.SetDeclaration(BorderTopLeftRadiusProperty.Create(LengthPair2.FromUniform(CssLength2.Create(radius, CssLength2.Unit.Point))));
                return;
            case ShapeType.OneRoundCornerRectangle:
                // These partly rounded rectangles are clipped to their outline polygon, and the
                // rounded corners also get a border radius.
                AddClipPath(shape, style);
                radius = GetCornerRadius(shape);
                style.SetDeclaration(BorderTopRightRadius.Create(LengthPair2.FromUniform(CssLength2.Create(radius, CssLength2.Unit.Point))));
                return;
            case ShapeType.TwoSamesideRoundCornerRectangle:
                AddClipPath(shape, style);
                radius = GetCornerRadius(shape);
                style.SetDeclaration(BorderTopRightRadius.Create(LengthPair2.FromUniform(CssLength2.Create(radius, CssLength2.Unit.Point))));
                style.SetDeclaration(BorderTopLeftRadiusProperty.Create(LengthPair2.FromUniform(CssLength2.Create(radius, CssLength2.Unit.Point))));
                return;
            case ShapeType.TwoDiagonalRoundCornerRectangle:
                AddClipPath(shape, style);
                radius = GetCornerRadius(shape);
                style.SetDeclaration(BorderTopLeftRadiusProperty.Create(LengthPair2.FromUniform(CssLength2.Create(radius, CssLength2.Unit.Point))));
                style.SetDeclaration(BorderBottomRightRadiusValue.Create(LengthPair2.FromUniform(CssLength2.Create(radius, CssLength2.Unit.Point))));
                return;
            case ShapeType.OneSnipOneRoundCornerRectangle:
                AddClipPath(shape, style);
                radius = GetCornerRadius(shape);
                style.SetDeclaration(BorderTopLeftRadiusProperty.Create(LengthPair2.FromUniform(CssLength2.Create(radius, CssLength2.Unit.Point))));
                return;
            // These outlines are rendered to SVG and used as a background image instead of being
            // clipped.
            case ShapeType.Plaque:
            case ShapeType.Teardrop:
            case ShapeType.Pie:
            case ShapeType.BlockArc:
            case ShapeType.Donut:
            case ShapeType.NoSmoking:
            case ShapeType.StripedRightArrow:
            case ShapeType.NotchedRightArrow:
            case ShapeType.BentUpArrow:
            case ShapeType.LeftRightArrow:
            case ShapeType.LeftUpArrow:
            case ShapeType.BentArrow:
            case ShapeType.UTurnArrow:
            case ShapeType.CircularArrow:
            case ShapeType.CurvedRightArrow:
            case ShapeType.CurvedLeftArrow:
            case ShapeType.CurvedUpArrow:
            case ShapeType.CurvedDownArrow:
            case ShapeType.Cube:
            case ShapeType.Can:
            case ShapeType.Heart:
            case ShapeType.Sun:
            case ShapeType.Moon:
            case ShapeType.SmileyFace:
            case ShapeType.FoldedCorner:
            case ShapeType.Bevel:
            case ShapeType.Frame:
            case ShapeType.HalfFrame:
            case ShapeType.Corner:
            case ShapeType.DiagonalStripe:
            case ShapeType.Chord:
            case ShapeType.CurvedArc:
            case ShapeType.LeftBracket:
            case ShapeType.RightBracket:
            case ShapeType.LeftBrace:
            case ShapeType.RightBrace:
            case ShapeType.BracketPair:
            case ShapeType.BracePair:
            case ShapeType.Callout1:
            case ShapeType.Callout2:
            case ShapeType.Callout3:
            case ShapeType.Callout1WithAccent:
            case ShapeType.Callout2WithAccent:
            case ShapeType.Callout3WithAccent:
            case ShapeType.Callout1WithBorder:
            case ShapeType.Callout2WithBorder:
            case ShapeType.Callout3WithBorder:
            case ShapeType.Callout1WithBorderAndAccent:
            case ShapeType.Callout2WithBorderAndAccent:
            case ShapeType.Callout3WithBorderAndAccent:
            case ShapeType.CalloutWedgeRectangle:
            case ShapeType.CalloutWedgeRoundRectangle:
            case ShapeType.CalloutWedgeEllipse:
            case ShapeType.CalloutCloud:
            case ShapeType.Cloud:
            case ShapeType.Ribbon:
            case ShapeType.Ribbon2:
            case ShapeType.EllipseRibbon:
            case ShapeType.EllipseRibbon2:
            case ShapeType.VerticalScroll:
            case ShapeType.HorizontalScroll:
            case ShapeType.Wave:
            case ShapeType.DoubleWave:
            case ShapeType.PredefinedProcessFlow:
            case ShapeType.InternalStorageFlow:
            case ShapeType.DocumentFlow:
            case ShapeType.MultiDocumentFlow:
            case ShapeType.TerminatorFlow:
            case ShapeType.PunchedTapeFlow:
            case ShapeType.SummingJunctionFlow:
            case ShapeType.OrFlow:
            case ShapeType.CollateFlow:
            case ShapeType.SortFlow:
            case ShapeType.OnlineStorageFlow:
            case ShapeType.MagneticTapeFlow:
            case ShapeType.MagneticDiskFlow:
            case ShapeType.MagneticDrumFlow:
            case ShapeType.DisplayFlow:
            case ShapeType.AlternateProcessFlow:
            case ShapeType.DivideMath:
            case ShapeType.EqualMath:
            case ShapeType.NotEqualMath:
                AddSvgBackground(shape, style);
                return;
            case ShapeType.Ellipse:
            case ShapeType.ConnectorFlow:
                // A 50% radius on every corner turns the box into an ellipse.
                half = LengthPair2.FromUniform(CssLength2.Create(50, CssLength2.Unit.Percent));
                style.SetDeclaration(new BorderRadius3(half, half, half, half));
                return;
            case ShapeType.DelayFlow:
                // The right side is half-rounded normally. A horizontal flip moves the rounding to
                // the left side.
                if (shape.RawFrame.FlipH == NullableBool.True)
                {
                    style.SetDeclaration(BorderBottomLeftRadius.Create(LengthPair2.FromUniform(CssLength2.Create(50, CssLength2.Unit.Percent))));
                    style.SetDeclaration(BorderTopLeftRadiusProperty.Create(LengthPair2.FromUniform(CssLength2.Create(50, CssLength2.Unit.Percent))));
                    return;
                }
                style.SetDeclaration(BorderBottomRightRadiusValue.Create(LengthPair2.FromUniform(CssLength2.Create(50, CssLength2.Unit.Percent))));
                style.SetDeclaration(BorderTopRightRadius.Create(LengthPair2.FromUniform(CssLength2.Create(50, CssLength2.Unit.Percent))));
                return;
        }

        #endregion

        AddClipPath(shape, style);
    }

    private static void AddSvgBackground(Aspose.Slides.IShape shape, DeclarationBlock style)
    {
        // The text is cleared on the source shape itself before rendering, so the SVG carries only
        // the geometry, and the text stays empty on that shape afterwards.
        var autoShape = shape as Aspose.Slides.IAutoShape;
        if (autoShape != null && autoShape.TextFrame != null)
        {
            autoShape.TextFrame.Text = "";
        }

        Stream stream = new MemoryStream();
        ISVGOptions options = new SVGOptions();
        shape.WriteAsSvg(stream, options);
        // Rewound so the SVG document reads from the start of what WriteAsSvg wrote.
        stream.Position = 0;
        try
        {
            // The document name is the current time as a file-time number. The image is centred
            // and not repeated.
            var background = new BackgroundStyle(
                new CssBackgroundImage(new SvgDocument(DateTime.Now.ToFileTimeUtc().ToString(), stream, false)),
                BackgroundPositionValue.Parse("center", "center"), BackgroundSize2.Preset32, BackgroundRepeat2.NoRepeat, BackgroundColor2.Color);
            style.SetDeclaration(background);
        }
        catch (ArgumentOutOfRangeException)
        {
            stream.Dispose();
        }
    }

    /// <summary>
    /// The radius is the first adjustment value times the shorter side. Example: value 0.2 with
    /// width 300 and height 120 gives 0.2 × 120 = 24. No adjustments, or a value within 0.00001 of
    /// zero, give 0.
    /// </summary>
    private static float GetCornerRadius(Aspose.Slides.IGeometryShape shape)
    {
        if (((ICollection) shape.Adjustments).Count == 0)
        {
            return 0;
        }

        IAdjustValue av = shape.Adjustments[0];
        if (Math.Abs(av.AngleValue) < 0.00001)
        {
            return 0;
        }

        if (shape.Width < shape.Height)
        {
            return av.AngleValue*shape.Width;
        }
        else
        {
            return av.AngleValue*shape.Height;
        }
    }

    private static void AddClipPath(Aspose.Slides.IGeometryShape shape, DeclarationBlock style)
    {
        // Only the first shape element's path is used for the clip.
        ShapeElement se = (ShapeElement)shape.CreateShapeElements()[0];

        if (se.GraphicsPath.PointCount == 0)
            return;

        var width = shape.Width;
        var height = shape.Height;
        // A flat shape has no area to clip, so it gets no clip-path.
        if (width == 0 || height == 0)
            return;

        // Points are made relative to the frame origin and expressed as percentages of width and
        // height, rounded to four decimals. Example: frame X 100, width 200 and a point at X 150
        // give (150-100)/200×100 = 25%.
        var offsetX = shape.Frame.X;
        var offsetY = shape.Frame.Y;

        Polygon g = new Polygon(CoordinatePoint.Zero);

        foreach (var p in se.GraphicsPath.PathPoints)
        {
            var x = Math.Round((p.X - offsetX) / width * 100, 4);
            var y = Math.Round((p.Y - offsetY)/height*100, 4);
            g.GetPoints().Add(CoordinatePoint.Create(CssLength2.Create(x, CssLength2.Unit.Percent), CssLength2.Create(y, CssLength2.Unit.Percent)));
        }

        // The first entry of the point list is dropped only when there are at least two; a single
        // entry is kept.
        if (g.GetPoints().Count > 1)
        {
            g.GetPoints().RemoveAt(0);
        }

        style.SetDeclaration(ClipPath.FromShape(g));
    }
}
