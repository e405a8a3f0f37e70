/*
 * Turns presentation shapes into HTML attributes and CSS declarations. ConvertShape checks its
 * arguments, optionally adds a background class, and hides text-holder shapes for formats ordered
 * before Editor. It then calls CreateShapeDeclaration, which tags the element with a data
 * attribute and shares one stylesheet rule among all shapes with the same attribute value. In
 * Editor mode it also adds a per-element class whose rule comes from CreateShapeStyle.
 * ConvertGeometryShape works separately: by shape type it adds border radii, an SVG background
 * image from AddShapeImage, or a clip-path polygon from AddStrokePolygon.
 */
using Aspose.Slides;
using System;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using Length = GalnoRas.Editor.HtmlCss.Css.DataTypes.Length;
using PointF = System.Drawing.PointF;
using ShapeType = Aspose.Slides.ShapeType;
using SvgImage = GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage;

/// <summary>
/// Contains methods for conversion Aspose shapes to HTML shapes
/// </summary>
internal static class ShapeHtmlConverter
{
    /// <summary>
    /// Creates image description for the shape.
    /// </summary>
    /// <param name="shape">
    /// Aspose shape.
    /// </param>
    /// <param name="shapeElement">
    /// HTML element of the shape.
    /// </param>
    /// <param name="outputStylesheet">
    /// Output stylesheet.
    /// </param>
    /// <param name="outputFormat">
    /// Output format.
    /// </param>
    /// <param name="usePermanentClasses">
    /// Initializes permanent background classes.
    /// </param>
    /// <returns>
    /// Outer group CSS declaration.
    /// </returns>
    internal static CssDeclarationBlock ConvertShape(IShape shape, ElementNode4 shapeElement, StyleSheet outputStylesheet, ConversionContext2 outputFormat, bool usePermanentClasses)
    {
        // The three reference arguments are checked before anything is written to the element or
        // stylesheet, so a failure leaves both unchanged.
        if (shape == null)
        {
            throw new ArgumentNullException(nameof(shape), "Internal error - Input element image stream cannot be NULL");
        }

        if (shapeElement == null)
        {
            throw new ArgumentNullException(nameof(shapeElement), "Internal error - Destination HTML element is NULL");
        }

        if (outputStylesheet == null)
        {
            throw new ArgumentNullException(nameof(outputStylesheet), "Internal error - Destination stylesheet is NULL");
        }

        // The class name depends on outputFormat, so different formats get different permanent
        // background classes.
        if (usePermanentClasses)
        {
            shapeElement.GetContext().GetClassList().Add(BackgroundNames2.GetBackgroundName(outputFormat));
        }

        // This relies on the enum order: only formats declared before Editor hide text holders,
        // through an inline display:none style.
        if (shape.IsTextHolder && outputFormat < ConversionContext2.Editor)
        {
            // Hide placeholder text
            shapeElement.GetContext().AddAttribute(new InlineStyle(DisplayMode.None));
        }

        // Either the rule shared by this shape's data-attribute selector, or an empty block for
        // non-placeholder shapes in Editor mode.
        CssDeclarationBlock outerDecl = CreateShapeDeclaration(shape, shapeElement, outputStylesheet, outputFormat);

        // Outside Editor mode the shared attribute rule is the whole result, and no per-element
        // class is added.
        if (outputFormat != ConversionContext2.Editor)
        {
            return outerDecl;
        }

        // Add nested inner shape class
        string innerShapeCls = HtmlNameGenerator.GetElementId(shapeElement);
        // The class is derived from the element id, so each element gets its own rule.
        shapeElement.GetContext().GetClassList().Add(innerShapeCls);
        CssDeclarationBlock innerShape = CreateShapeStyle(shape, shapeElement);

        // The outer block is empty for non-placeholder shapes in Editor mode, so the full inner
        // style goes under the element class.
        if (outerDecl == null || outerDecl.IsEmpty())
        {
            outputStylesheet.Add(new StyleEntry(new ClassName(innerShapeCls), innerShape));
            return innerShape;
        }

        // Here the outer block comes from a placeholder's shared rule; the block built from it and
        // the inner style is stored under the element class and returned.
        CssDeclarationBlock combined = StyleSheetHelpers.SubtractDeclarations(outerDecl, innerShape);
        outputStylesheet.Add(new StyleEntry(new ClassName(innerShapeCls), combined));
        return combined;
    }

    /// <summary>
    /// Creates image description for any shape.
    /// </summary>
    /// <param name="shape">
    /// Aspose shape.
    /// </param>
    /// <param name="shapeElement">
    /// HTML element of the shape.
    /// </param>
    /// <param name="outputStylesheet">
    /// Output stylesheet.
    /// </param>
    /// <param name="outputFormat">
    /// Output format.
    /// </param>
    /// <returns>
    /// Shape CSS declaration.
    /// </returns>
    private static CssDeclarationBlock CreateShapeDeclaration(IShape shape, DocumentNode shapeElement, StyleSheet outputStylesheet, ConversionContext2 outputFormat)
    {
        // Double quotes are swapped for single quotes because the name is later placed inside the
        // double-quoted selector value.
        string name = shape.Name.Replace('"', '\'');
        HtmlDataAttribute em;
        if (shape.Placeholder != null)
        {
            // The placeholder key has the form orientation;size;type;index, with the enums cast to
            // sbyte. For example, orientation 0, size 1, type 2 and index 3 give "0;1;2;3".
            em = ShapeKind.ParsePlaceholder(string.Format(
                "{0};{1};{2};{3}",
                (sbyte)shape.Placeholder.Orientation,
                (sbyte)shape.Placeholder.Size,
                (sbyte)shape.Placeholder.Type,
                shape.Placeholder.Index));
            // Placeholder shapes carry both attributes: the name attribute here and the
            // placeholder attribute added below.
            shapeElement.GetContext().AddAttribute(ShapeKind.ParseName(name));
        }
        else
        {
            // An empty or null name is replaced by "Freeform:" plus the element id, so unnamed
            // shapes still get distinct attribute values.
            em = string.IsNullOrEmpty(name) ? ShapeKind.ParseName($"Freeform:{HtmlNameGenerator.GetElementId(shapeElement)}") : ShapeKind.ParseName(name);

            // In Editor mode a non-placeholder shape only gets its attribute. No shared rule is
            // created, and the empty block returned makes ConvertShape use the per-element class
            // instead.
            if (outputFormat == ConversionContext2.Editor)
            {
                shapeElement.GetContext().AddAttribute(em);
                return new CssDeclarationBlock();
            }
        }

        shapeElement.GetContext().AddAttribute(em);
        // The selector has the form [a="b"], built from the attribute's GetValueText and GetValue.
        var selector = SelectorList2.ToSelectorList(new StringKey($"[{em.GetValueText()}=\"{em.GetValue()}\"]"));
        // When a rule with this selector already exists, its declarations are returned and no new
        // style is built. So the first shape with a given attribute value sets the position and
        // size for all later ones.
        if (outputStylesheet.GetRuleSet(selector, false) != null)
        {
            return outputStylesheet.GetRuleSet(selector, false).GetDeclarations();
        }

        CssDeclarationBlock decl = CreateShapeStyle(shape, shapeElement);
        outputStylesheet.Add(new StyleEntry(selector, decl));

        return decl;
    }

    /// <summary>
    /// Creates image description for any shape.
    /// </summary>
    /// <param name="shape">
    /// Aspose shape.
    /// </param>
    /// <param name="shapeElement">
    /// HTML element of the shape.
    /// </param>
    /// <returns>
    /// Shape CSS declaration.
    /// </returns>
    private static CssDeclarationBlock CreateShapeStyle(IShape shape, DocumentNode shapeElement)
    {
        // Every property goes through AddOrReplace, so a later step that sets the same property
        // overwrites an earlier one.
        var outerDecl = new CssDeclarationBlock();
        outerDecl.AddOrReplace(CssPosition.Absolute);

        // Shape properties
        FillToCssConverter.ConvertFill(shape.FillFormat.GetEffective(), outerDecl, shapeElement);
        // ZOrderPosition gives the stacking order, and X, Y, Height and Width are written as point
        // lengths.
        outerDecl.AddOrReplace(ZIndex.FromValue(shape.ZOrderPosition));
        outerDecl.AddOrReplace(CssOffsetValue.FromLength(Length.FromValueWithUnit(shape.X, Length.Unit.Pt)));
        outerDecl.AddOrReplace(CssTopValue.FromLength(Length.FromValueWithUnit(shape.Y, Length.Unit.Pt)));
        outerDecl.AddOrReplace(CssHeight.FromLength(Length.FromValueWithUnit(shape.Height, Length.Unit.Pt)));
        outerDecl.AddOrReplace(CssLength6.FromLength(Length.FromValueWithUnit(shape.Width, Length.Unit.Pt)));
        // The line format is written after the fill, so it overwrites any property they have in
        // common.
        LineFormatConverter.WriteLineFormat(shape.LineFormat.GetEffective(), outerDecl);
        // The shape rotation is written as a CSS rotate transform in degrees.
        outerDecl.AddOrReplace(new TransformValue(new RotateDataType(AngleValue.FromValueWithUnit(shape.Rotation, AngleValue.Unit.Degree))));
        return outerDecl;
    }

    /// <summary>
    /// Adds type-specific CSS to the descriptor. Each case returns right after adding its
    /// properties, and types with no case fall through to the polygon clip path.
    /// </summary>
    internal static void ConvertGeometryShape(IGeometryShape shape, IValueList descriptor)
    {
        var geomType = shape.ShapeType;
        switch (geomType)
        {
            // No special CSS is needed for these shapes
            case ShapeType.NotDefined:
            // Plain rectangles and action buttons already match the rectangular element box, so
            // nothing is added.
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

            // Rounded corners are rendered with border radius
            case ShapeType.RoundCornerRectangle:
                {
                    // The same radius goes on all four corners; GetBackgroundOffset returns it in
                    // points.
                    float offset = GetBackgroundOffset(shape);
                    descriptor.AddOrReplace(BorderBottomLeftRadius2.Create(LengthPair.Uniform(Length.FromValueWithUnit(offset, Length.Unit.Pt))));
                    descriptor.AddOrReplace(BorderBottomRightRadiusProperty.Create(LengthPair.Uniform(Length.FromValueWithUnit(offset, Length.Unit.Pt))));
                    descriptor.AddOrReplace(BorderTopRightRadius.Create(LengthPair.Uniform(Length.FromValueWithUnit(offset, Length.Unit.Pt))));
                    descriptor.AddOrReplace(BorderTopLeftRadiusProperty2.Create(LengthPair.Uniform(Length.FromValueWithUnit(offset, Length.Unit.Pt))));
                    return;
                }

            case ShapeType.OneRoundCornerRectangle:
                {
                    // Shapes with mixed corners get the outline clip path as well as a radius on
                    // the listed corners.
                    AddStrokePolygon(shape, descriptor);
                    float offset = GetBackgroundOffset(shape);
                    descriptor.AddOrReplace(BorderTopRightRadius.Create(LengthPair.Uniform(Length.FromValueWithUnit(offset, Length.Unit.Pt))));
                    return;
                }

            case ShapeType.TwoSamesideRoundCornerRectangle:
                {
                    AddStrokePolygon(shape, descriptor);
                    float offset = GetBackgroundOffset(shape);
                    descriptor.AddOrReplace(BorderTopRightRadius.Create(LengthPair.Uniform(Length.FromValueWithUnit(offset, Length.Unit.Pt))));
                    descriptor.AddOrReplace(BorderTopLeftRadiusProperty2.Create(LengthPair.Uniform(Length.FromValueWithUnit(offset, Length.Unit.Pt))));
                    return;
                }

            case ShapeType.TwoDiagonalRoundCornerRectangle:
                {
                    AddStrokePolygon(shape, descriptor);
                    float offset = GetBackgroundOffset(shape);
                    descriptor.AddOrReplace(BorderTopLeftRadiusProperty2.Create(LengthPair.Uniform(Length.FromValueWithUnit(offset, Length.Unit.Pt))));
                    descriptor.AddOrReplace(BorderBottomRightRadiusProperty.Create(LengthPair.Uniform(Length.FromValueWithUnit(offset, Length.Unit.Pt))));
                    return;
                }

            case ShapeType.OneSnipOneRoundCornerRectangle:
                {
                    AddStrokePolygon(shape, descriptor);
                    float offset = GetBackgroundOffset(shape);
                    descriptor.AddOrReplace(BorderTopLeftRadiusProperty2.Create(LengthPair.Uniform(Length.FromValueWithUnit(offset, Length.Unit.Pt))));
                    return;
                }

            // Round shapes
            case ShapeType.Ellipse:
            case ShapeType.ConnectorFlow:
                {
                    // A 50% radius on every corner turns the element box into an ellipse.
                    LengthPair radius = LengthPair.Uniform(Length.FromValueWithUnit(50, Length.Unit.Percent));
                    descriptor.AddOrReplace(new BorderRadius2(radius, radius, radius, radius));
                    return;
                }

            // Rounded on one side
            case ShapeType.DelayFlow:
                {
                    // The rounded side is on the right unless the raw frame is flipped
                    // horizontally, in which case the left corners are rounded.
                    if (shape.RawFrame.FlipH == NullableBool.True)
                    {
                        descriptor.AddOrReplace(BorderBottomLeftRadius2.Create(LengthPair.Uniform(Length.FromValueWithUnit(50, Length.Unit.Percent))));
                        descriptor.AddOrReplace(BorderTopLeftRadiusProperty2.Create(LengthPair.Uniform(Length.FromValueWithUnit(50, Length.Unit.Percent))));
                    }
                    else
                    {
                        descriptor.AddOrReplace(BorderBottomRightRadiusProperty.Create(LengthPair.Uniform(Length.FromValueWithUnit(50, Length.Unit.Percent))));
                        descriptor.AddOrReplace(BorderTopRightRadius.Create(LengthPair.Uniform(Length.FromValueWithUnit(50, Length.Unit.Percent))));
                    }

                    return;
                }

            // Shapes rendered as an SVG background image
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
                // These outlines cannot be drawn with radii or a simple box, so the shape is
                // rendered to SVG and used as a background image.
                AddShapeImage(shape, descriptor);
                return;

            // By default - render the shape outline as a polygon
            default:
                // The outline path becomes a CSS polygon clip path.
                AddStrokePolygon(shape, descriptor);
                break;
        }
    }

    /// <summary>
    /// Creates graphics description for geometry shape.
    /// </summary>
    /// <param name="shape">
    /// Aspose shape.
    /// </param>
    /// <param name="descriptor">
    /// Target CSS value list.
    /// </param>
    private static void AddShapeImage(IShape shape, IValueList descriptor)
    {
        // The cast does not copy the shape, so clearing the text here changes the shape object
        // itself before it is written as SVG.
        var shapeCopy = shape as IAutoShape;
        if (shapeCopy != null)
        {
            if (shapeCopy.TextFrame != null)
            {
                // Exclude placeholder text from the result shape image
                shapeCopy.TextFrame.Text = string.Empty;
            }
        }

        // The stream is not disposed when the background is created, because the SvgImage receives
        // it; it is disposed only on the failure path below.
        System.IO.Stream shapeStream = new MemoryStream();
        Aspose.Slides.Export.ISVGOptions options = new Aspose.Slides.Export.SVGOptions();
        shape.WriteAsSvg(shapeStream, options);
        // The stream is rewound so the SvgImage reads the SVG from its start.
        shapeStream.Position = 0;

        try
        {
            // The image is named from the current UTC file time, then centered, scaled with
            // contain, and not repeated.
            var svgImage = new BackgroundProperty(
                new BackgroundImageValue(
                    new SvgImage(DateTime.Now.ToFileTimeUtc().ToString(), shapeStream)),
                BackgroundPosition3.ParsePair("center", "center"),
                BackgroundSizeValue.Contain,
                BackgroundRepeat.NoRepeat,
                BackgroundColorValue.Color);

            descriptor.AddOrReplace(svgImage);
        }
        catch (InvalidDimensionException)
        {
            // When the image dimensions are rejected, the stream is released and the shape gets no
            // background image.
            shapeStream.Dispose();
        }
    }

    /// <summary>
    /// Finds default background offset attribute value.
    /// </summary>
    /// <param name="shape">
    /// Aspose geometry shape.
    /// </param>
    /// <returns>
    /// Background offset value.
    /// </returns>
    private static float GetBackgroundOffset(IGeometryShape shape)
    {
        // Without adjustments the offset is 0.
        if (shape.Adjustments.Count == 0)
        {
            return 0;
        }

        IAdjustValue firstAdjust = shape.Adjustments[0];
        // An angle value within 0.00001 of zero is treated as no rounding, so the offset is 0.
        if (Math.Abs(firstAdjust.AngleValue) < 0.00001)
        {
            return 0;
        }

        // RawValue is read as a fraction of 100000 of the shorter side. For example, RawValue
        // 16667 with width 200 and height 100 gives 0.16667 × 100 ≈ 16.67 pt.
        return shape.Width < shape.Height
            ? firstAdjust.RawValue / 100000f * shape.Width
            : firstAdjust.RawValue / 100000f * shape.Height;
    }

    /// <summary>
    /// Describes the shape outline as a polygon clip path.
    /// </summary>
    /// <param name="shape">
    /// Aspose geometry shape.
    /// </param>
    /// <param name="descriptor">
    /// Target CSS value list.
    /// </param>
    private static void AddStrokePolygon(IGeometryShape shape, IValueList descriptor)
    {
        // Get lowest-level shape element (Aspose shape path result)
        var shapeElement = (ShapeElement)shape.CreateShapeElements()[0];
        // Only the first shape element is used, and an empty path adds no clip path.
        if (shapeElement.GraphicsPath.PointCount == 0)
        {
            return;
        }

        float width = shape.Width;
        float height = shape.Height;
        // A flat shape has no area to clip, so it gets no clip-path.
        if (width == 0 || height == 0)
        {
            return;
        }

        // Path points are made relative to the frame origin, so they have to be in the same
        // coordinate space as the frame.
        float valsaVo = shape.Frame.X;
        float shapeY = shape.Frame.Y;

        // Points of the shape outline in percents of the shape size
        var points = new PolygonDataType(CssPosition3.Zero);
        foreach (PointF point in shapeElement.GraphicsPath.PathPoints)
        {
            // Points become percentages of the shape box, rounded to 4 decimals. For example, X
            // 150 with frame X 100 and width 200 gives 25%.
            double xValPercent = Math.Round((point.X - valsaVo) / width * 100, 4);
            double yValPercent = Math.Round((point.Y - shapeY) / height * 100, 4);
            points.GetPoints().Add(CssPosition3.Create(Length.FromValueWithUnit(xValPercent, Length.Unit.Percent), Length.FromValueWithUnit(yValPercent, Length.Unit.Percent)));
        }

        // The first point is removed only when more points remain, so a single-point path keeps
        // its point.
        if (points.GetPoints().Count > 1)
        {
            // Drop the first point
            points.GetPoints().RemoveAt(0);
        }

        // The descriptor gets a clip-path property holding the polygon of percentage points.
        descriptor.AddOrReplace(ClipPath2.FromPolygon(points));
    }
}
