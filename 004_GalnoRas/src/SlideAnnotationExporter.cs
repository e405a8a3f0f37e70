/*
 * Writes annotation models into an Aspose.Slides presentation as native slide content. Process
 * filters the annotation list twice and runs the text pass (ApplyPrimary) before the shape pass
 * (ApplySecondary). The text pass first looks up every annotation's text portions in a shared
 * paragraph cache. It then restyles, links or rewrites those portions and stores each annotation's
 * earlier formatting in StateBeforeAnnotation. The shape pass adds rectangles, connectors,
 * pictures, grouped line segments and text boxes, names each one from the annotation id through
 * ShapeName, and for most types adds a comment near the annotation's box. Watermarks go on every
 * slide; every other type picks its slide from PageNumber, and a null PageNumber means the first
 * slide.
 */
using Aspose.Slides;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Options;
using GalnoRas.Annotation.Projects.Slides.Models;
using PointF = System.Drawing.PointF;
using Rectangle = GalnoRas.Annotation.Models.Rectangle;
using System;
using System.Collections.Generic;
using System.Drawing;
using ImageAnnotation = GalnoRas.Annotation.Models.AnnotationModels.ImageAnnotation;

/// <summary>
/// PPT presentation project handler implementation.
/// </summary>
internal sealed class SlideAnnotationExporter : AnnotationProcessor<Presentation>
{
    private readonly System.Globalization.CultureInfo culture;
    private readonly ICultureFormatter formatter;

    public SlideAnnotationExporter(System.Globalization.CultureInfo culture, ICultureFormatter formatter)
    {
        this.culture = culture;
        this.formatter = formatter;
    }

    /// <summary>
    /// Perform actual annotation of given PPT file.
    /// </summary>
    /// <param name="presentation">PowerPoint presentation to annotate.</param>
    /// <param name="annotations">List of annotations to apply to the PPT.</param>
    /// <param name="options">Various options for given PowerPoint annotation process.</param>
    internal override void Process(Presentation presentation, List<AnnotationBase> annotations, params object[] options)
    {
        // Text annotations go first, so their portions are found and restyled before any shape is
        // added. The second call gets its own filtered list built from the same input.
        ApplyPrimary(presentation, AnnotationFilters.WhereMatching(annotations, AnnotationFilters.IsMarkupAnnotation));
        ApplySecondary(presentation, AnnotationFilters.WhereMarkup(annotations));
    }


    /// <summary>
    /// Graphical and other types of annotations (non-text based).
    /// </summary>
    /// <param name="presentation">PowerPoint presentation to annotate.</param>
    /// <param name="annotations">List of annotations to apply to the PPT.</param>
    /// <param name="options">Various options for given PowerPoint annotation process.</param>
    protected override void ApplySecondary(Presentation presentation, List<AnnotationBase> annotations, params object[] options)
    {
        // Dispatches on Type and casts to the matching model class; a Type that does not match its
        // class gives null from the as cast. Types that are not listed, including all the text
        // types, fall through the switch and are ignored here.
        foreach (var inAnnotation in annotations)
        {
            var type = inAnnotation.Type;
            switch (type)
            {
                case AnnotationType.Area:
                    AddAnnotationArea(presentation, inAnnotation as AreaAnnotation);
                    break;
                case AnnotationType.Distance:
                    AddAnnotationDistance(presentation, inAnnotation as DistanceAnnotation);
                    break;
                case AnnotationType.Ellipse:
                    AddAnnotationEllipse(presentation, inAnnotation as EllipseAnnotation);
                    break;
                case AnnotationType.Image:
                    AddAnnotationImage(presentation, inAnnotation as ImageAnnotation);
                    break;
                case AnnotationType.Point:
                    AddAnnotationPoint(presentation, inAnnotation as PointAnnotation);
                    break;
                case AnnotationType.Polyline:
                    AddAnnotationPolyline(presentation, inAnnotation as PolylineAnnotation);
                    break;
                case AnnotationType.TextField:
                    AddAnnotationTextField(presentation, inAnnotation as TextFieldAnnotation);
                    break;
                case AnnotationType.ResourcesRedaction:
                    AddAnnotationResourcesRedaction(presentation, inAnnotation as ResourcesRedactionAnnotation);
                    break;
                case AnnotationType.Watermark:
                    AddAnnotationWatermark(presentation, inAnnotation as WatermarkAnnotation);
                    break;
                case AnnotationType.Arrow:
                    AddAnnotationArrow(presentation, inAnnotation as ArrowAnnotation);
                    break;
            }
        }
    }

    /// <summary>
    /// Textual types of annotation (TextHighlight, Link...).
    /// </summary>
    /// <param name="presentation">PowerPoint presentation to annotate.</param>
    /// <param name="annotations">List of annotations to apply to the PPT.</param>
    /// <param name="options">Various options for given PowerPoint annotation process.</param>
    protected override void ApplyPrimary(Presentation presentation, List<AnnotationBase> annotations, params object[] options)
    {
        // Cache info about all paragraphs & portions to evade obligatory recompilation.
        var cache = new Dictionary<IParagraph, ExtendedParagraph>();
        // Annotations // portions mapping.
        var portions = new Dictionary<AnnotationBase, List<ExtendedPortion>>();

        // Every annotation's portions are looked up before the second loop changes any portion. A
        // null PageNumber selects slide 0. Annotations that do not implement IPoints pass null
        // points.
        foreach (var annotation in annotations)
        {
            portions[annotation] = AnnotationShapeBuilder.GetPortionsInArea(presentation.Slides[annotation.PageNumber.GetValueOrDefault()], (annotation as IPoints)?.Points, cache);
        }

        foreach (var annotation in annotations)
        {
            // Only the seven text types are handled. Each gets the portion list computed for it
            // above, and the replacement type also gets the shared cache.
            switch (annotation.Type)
            {
                case AnnotationType.Link:
                    AddAnnotationLink(presentation, annotation as LinkAnnotation, portions[annotation]);
                    break;
                case AnnotationType.TextHighlight:
                    AddAnnotationHighlight(presentation, annotation as HighlightAnnotation, portions[annotation]);
                    break;
                case AnnotationType.TextRedaction:
                    AddAnnotationTextRedaction(presentation, annotation as TextRedactionAnnotation, portions[annotation]);
                    break;
                case AnnotationType.TextReplacement:
                    AddAnnotationReplacement(presentation, annotation as ReplacementAnnotation, portions[annotation], cache);
                    break;
                case AnnotationType.TextStrikeout:
                    AddAnnotationStrikeout(presentation, annotation as StrikeoutAnnotation, portions[annotation]);
                    break;
                case AnnotationType.TextUnderline:
                    AddAnnotationUnderline(presentation, annotation as UnderlineAnnotation, portions[annotation]);
                    break;
                case AnnotationType.TextSquiggly:
                    AddAnnotationSquiggly(presentation, annotation as SquigglyAnnotation, portions[annotation]);
                    break;
            }
        }

        // Cleanup runs only after all annotations are applied. Empty paragraphs in the shared
        // cache are removed first, then ApplyReplacements gets the full map from annotation to
        // portions.
        AnnotationShapeBuilder.RemoveEmptyParagraphs(cache);
        AnnotationShapeBuilder.ApplyReplacements(presentation, portions);
    }

    private void AddAnnotationSquiggly(Presentation presentation, SquigglyAnnotation annotation, List<ExtendedPortion> replacement)
    {
        // The formatting is captured before ApplyPortionFormat runs and is stored on the
        // annotation. Font and background colours are set only when present, each combined with
        // Opacity through ToColor; a colour that is absent stays unset on the options object.
        object state;
        AnnotationStyleMaps.Sentinel.SaveState(replacement, out state);
        annotation.StateBeforeAnnotation = state;
        ColorOptions2 property = new ColorOptions2();
        property.SetIsEnabled(true);
        if (annotation.FontColor.HasValue) property.SetSecondaryColor(AnnotationShapeBuilder.ToColor(annotation.FontColor, annotation.Opacity));
        if (annotation.BackgroundColor.HasValue) property.SetPrimaryColor(AnnotationShapeBuilder.ToColor(annotation.BackgroundColor, annotation.Opacity));
        AnnotationShapeBuilder.ApplyPortionFormat(replacement, property);
    }

    private void AddAnnotationUnderline(Presentation presentation, UnderlineAnnotation annotation, List<ExtendedPortion> replacement)
    {
        // Same sequence as AddAnnotationSquiggly; only the flag set on ColorOptions2 differs
        // (SetIsHidden here).
        object state;
        AnnotationStyleMaps.Sentinel.SaveState(replacement, out state);
        annotation.StateBeforeAnnotation = state;
        ColorOptions2 property = new ColorOptions2();
        property.SetIsHidden(true);
        if (annotation.FontColor.HasValue) property.SetSecondaryColor(AnnotationShapeBuilder.ToColor(annotation.FontColor, annotation.Opacity));
        if (annotation.BackgroundColor.HasValue) property.SetPrimaryColor(AnnotationShapeBuilder.ToColor(annotation.BackgroundColor, annotation.Opacity));
        AnnotationShapeBuilder.ApplyPortionFormat(replacement, property);
    }


    private void AddAnnotationStrikeout(Presentation presentation, StrikeoutAnnotation annotation, List<ExtendedPortion> replacement)
    {
        // Same sequence as AddAnnotationSquiggly, with SetUsePrimaryColor as the flag.
        object state;
        AnnotationStyleMaps.Sentinel.SaveState(replacement, out state);
        annotation.StateBeforeAnnotation = state;
        ColorOptions2 property = new ColorOptions2();
        property.SetUsePrimaryColor(true);
        if (annotation.FontColor.HasValue) property.SetSecondaryColor(AnnotationShapeBuilder.ToColor(annotation.FontColor, annotation.Opacity));
        if (annotation.BackgroundColor.HasValue) property.SetPrimaryColor(AnnotationShapeBuilder.ToColor(annotation.BackgroundColor, annotation.Opacity));
        AnnotationShapeBuilder.ApplyPortionFormat(replacement, property);
    }

    private void AddAnnotationReplacement(Presentation presentation, ReplacementAnnotation annotation, List<ExtendedPortion> portions, Dictionary<IParagraph, ExtendedParagraph> cache)
    {
        object state;
        // SaveState also returns the paragraph states, and these are passed to
        // RemoveEmptyParagraphs once the text has been rewritten.
        var paragraphStates = AnnotationStyleMaps.Sentinel.SaveState(portions, out state);
        annotation.StateBeforeAnnotation = state;

        // With no portions in the area nothing is rewritten. Otherwise the portions take
        // TextToReplace at FontSize, or 14 when FontSize is null, with the optional background
        // colour.
        if (portions.Count > 0)
            AnnotationShapeBuilder.ApplyPortionText(
                portions,
                annotation.TextToReplace,
                annotation.FontSize ?? 14,
                annotation.BackgroundColor
            );

        // Runs even when the portion list was empty and no text was replaced.
        AnnotationShapeBuilder.RemoveEmptyParagraphs(paragraphStates);
    }

    private void AddAnnotationResourcesRedaction(Presentation presentation, ResourcesRedactionAnnotation annotation)
    {
        // Draws a solid black rectangle with a black outline of width 1 over Box. The height goes
        // through Math.Abs, so a negative box height still gives a positive size, while Y is used
        // as given.
        var slide = presentation.Slides[annotation.PageNumber ?? 0];
        var autoShape = slide.Shapes.AddAutoShape(ShapeType.Rectangle, annotation.Box.X, annotation.Box.Y, annotation.Box.Width, Math.Abs(annotation.Box.Height));
        autoShape.FillFormat.FillType = Aspose.Slides.FillType.Solid;
        autoShape.FillFormat.SolidFillColor.Color = System.Drawing.Color.Black;
        autoShape.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.Solid;
        autoShape.LineFormat.FillFormat.SolidFillColor.Color = System.Drawing.Color.Black;
        autoShape.LineFormat.Width = 1;
        // Locks position, size, rotation, shape type and selection on the redaction shape. No
        // comment is added for this type.
        autoShape.AutoShapeLock.PositionLocked = true;
        autoShape.AutoShapeLock.SizeLocked = true;
        autoShape.AutoShapeLock.RotateLocked = true;
        autoShape.AutoShapeLock.ShapeTypeLocked = true;
        autoShape.AutoShapeLock.SelectLocked = true;
        autoShape.Name = AnnotationShapeBuilder.ShapeName(annotation.Id);
    }

    private void AddAnnotationTextField(Presentation presentation, TextFieldAnnotation annotation)
    {
        // The annotation's values reach AddAutoShapeWithText through AnnotationStyle, and that
        // method reads them back through getters. For example, the slide index comes from
        // GetStrokeWidth, which is fed PageNumber here.
        var style = new AnnotationStyle();
        style.SetAlpha(annotation.BackgroundColor);
        style.SetBounds(annotation.Box);
        style.SetText(annotation.Text);
        style.SetRotation(annotation.FontColor);
        style.SetAuthor(annotation.FontFamily);
        style.SetAlpha(annotation.FontSize);
        style.SetRotation(annotation.Opacity);
        style.SetAlpha(annotation.PenStyle);
        style.SetAlpha(annotation.PenWidth);
        style.SetStrokeWidth(annotation.PageNumber);

        // The returned rectangle is sized to its measured text, not to the width and height of
        // Box.
        var x = AddAutoShapeWithText(presentation, style);

        x.Name = AnnotationShapeBuilder.ShapeName(annotation.Id);

        // The comment is anchored at the top-right corner of the box, at (X + Width, Y).
        AnnotationShapeBuilder.AddComment(presentation, AnnotationShapeBuilder.CreateComment(annotation), new PointF(annotation.Box.X + annotation.Box.Width, annotation.Box.Y));

        // Alignment None keeps the left alignment set by AddAutoShapeWithText. Otherwise the last
        // shape on the slide is cast to IAutoShape and its first paragraph is aligned through the
        // TextAlignments map. This relies on the text box just added still being the last shape on
        // that slide.
        if (annotation.TextHorizontalAlignment != GalnoRas.Annotation.Models.HorizontalAlignment.None)
        {
            var slide = presentation.Slides[annotation.PageNumber ?? 0];
            ((IAutoShape)slide.Shapes[slide.Shapes.Count - 1]).TextFrame.Paragraphs[0].ParagraphFormat.Alignment = AnnotationStyleMaps.TextAlignments[annotation.TextHorizontalAlignment];
        }
    }

    private void AddAnnotationImage(Presentation presentation, ImageAnnotation annotation)
    {
        IPPImage img;
        // The rendered image is wrapped in a Bitmap just long enough to add it to the
        // presentation's image collection. The using block then disposes the bitmap.
        using (var bitmap = new Bitmap(ImageAnnotationRenderer.RenderAnnotationImage(annotation, GalnoRas.Annotation.Models.DocumentType.Slides)))
        {
            img = presentation.Images.AddImage(bitmap);
        }

        var slide = presentation.Slides[annotation.PageNumber ?? 0];
        // The picture frame uses Box as given. When Angle is present it is converted to a float
        // and becomes the frame's rotation.
        var pic = slide.Shapes.AddPictureFrame(ShapeType.Rectangle, annotation.Box.X, annotation.Box.Y, annotation.Box.Width, annotation.Box.Height, img);
        if (annotation.Angle != null)
        {
            pic.Rotation = Convert.ToSingle(annotation.Angle.Value);
        }
        pic.Name = AnnotationShapeBuilder.ShapeName(annotation.Id);
        AnnotationShapeBuilder.AddComment(presentation, AnnotationShapeBuilder.CreateComment(annotation), new PointF(annotation.Box.X + annotation.Box.Width, annotation.Box.Y));
    }

    private void AddAnnotationDistance(Presentation presentation, DistanceAnnotation annotation)
    {
        // Builds a connector in Distance mode from AnnotationProperties. The label step that
        // follows measures the connector that was actually created, not Box.
        var properties = new AnnotationProperties();
        properties.SetBounds(annotation.Box);
        properties.SetAppearance(ArrowMode.Distance);
        properties.SetValue(annotation.Opacity);
        properties.SetValue(annotation.PageNumber);
        properties.SetLayer(annotation.PenColor);
        properties.SetValue(annotation.PenStyle);
        properties.SetValue(annotation.PenWidth);

        var connector = AnnotationShapeBuilder.AddConnector(presentation, properties);
        connector.Name = AnnotationShapeBuilder.ShapeName(annotation.Id);

        // Calls the overload below with the connector's frame, so the label's number and angle
        // follow the drawn line.
        AddAnnotationDistance(
            presentation,
            annotation,
            new Rectangle
            {
                X = connector.X,
                Y = connector.Y,
                Width = connector.Width,
                Height = connector.Height
            }
        );

        AnnotationShapeBuilder.AddComment(presentation, AnnotationShapeBuilder.CreateComment(annotation), new PointF(annotation.Box.X + annotation.Box.Width, annotation.Box.Y));
    }

    private void AddAnnotationDistance(Presentation presentation, DistanceAnnotation annotation, Rectangle targetRectangle)
    {
        // Length of the frame's diagonal, rounded to a whole number. The X and Y differences
        // reduce to -Width and -Height, and both are squared, so their signs do not matter. A 30
        // by 40 frame gives sqrt(900 + 1600) = 50, and the label reads "50 px". Math.Round rounds
        // halves to even, so 62.5 becomes 62.
        var distance = Math.Round(
            Math.Sqrt(
                Math.Pow(targetRectangle.X - (targetRectangle.X + targetRectangle.Width), 2) +
                Math.Pow(targetRectangle.Y - (targetRectangle.Y + targetRectangle.Height), 2)
            )
        );

        var style = new AnnotationStyle();
        style.SetBounds(annotation.Box);
        style.SetText(string.Format("{0} px", distance));
        style.SetRotation(annotation.PenColor);
        style.SetRotation(annotation.Opacity);
        style.SetStrokeWidth(annotation.PageNumber);

        // Starts as a text box at Box; its outline is then removed. X moves by half the box width
        // minus half the measured label width: a 200-wide box and a 40-wide label give X += 80. Y
        // moves down by half the box height.
        var autoShape = AddAutoShapeWithText(presentation, style);

        autoShape.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.NoFill;
        autoShape.X = autoShape.X + (annotation.Box.Width / 2 - autoShape.Width / 2);
        autoShape.Y = autoShape.Y + (annotation.Box.Height / 2);
        autoShape.TextFrame.TextFrameFormat.WrapText = NullableBool.False;
        autoShape.TextFrame.Paragraphs[0].ParagraphFormat.Alignment = Aspose.Slides.TextAlignment.Center;

        // Set the angle between the lines
        autoShape.Rotation = AnnotationShapeBuilder.GetAngle(
            new PointF(targetRectangle.X, targetRectangle.Y),
            new PointF(targetRectangle.X + targetRectangle.Width, targetRectangle.Y + targetRectangle.Height));

        // The bottom margin grows with the outline width: a line width of 2 gives 9. Rotation was
        // just set from the connector's endpoints, and the two checks below read it.
        autoShape.TextFrame.TextFrameFormat.MarginBottom = 7 + autoShape.LineFormat.Width;

        // Only rotations above 0 and up to 90 move the label 14 up and 7 right. A rotation of
        // exactly 0 skips this and is handled by the next check. Negative rotations and rotations
        // above 90 keep their position.
        if (autoShape.Rotation <= 90) // For correct text rendering
        {
            if (autoShape.Rotation > 0)
            {
                autoShape.Y -= 14;
                autoShape.X += 7;
            }
        }

        // Fix for annotation that goes out
        if (Math.Abs(autoShape.Rotation) < 0.00001f)
        {
            // Reached when the rotation is within 0.00001 of zero: the label moves 28 up and 7
            // right. A rotation of exactly 0 takes only this shift.
            autoShape.Y -= 28;
            autoShape.X += 7;
        }

        // The dash style follows PenStyle. The label is named from the annotation id, so it shares
        // the connector's name.
        AnnotationShapeBuilder.ApplyDashStyle(autoShape, annotation.PenStyle);

        autoShape.Name = AnnotationShapeBuilder.ShapeName(annotation.Id);
    }

    private IAutoShape AddAutoShapeWithText(Presentation presentation, AnnotationStyle style)
    {
        // Null or empty text becomes an empty string. The slide index comes from GetStrokeWidth,
        // and null means slide 0.
        var text = !string.IsNullOrEmpty(style.GetText()) ? style.GetText() : string.Empty;
        var slide = presentation.Slides[style.GetStrokeWidth() ?? 0];

        // Created at the style's bounds, with Math.Abs applied to the height. The width and height
        // are replaced below by the measured text size, so only X and Y from the bounds are kept.
        var autoShape = slide.Shapes.AddAutoShape(ShapeType.Rectangle, style.GetBounds().X, style.GetBounds().Y, style.GetBounds().Width, Math.Abs(style.GetBounds().Height));
        autoShape.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.Solid;
        autoShape.LineFormat.FillFormat.SolidFillColor.Color = System.Drawing.Color.Black;

        // A non-null GetPageIndex gives a solid fill, coloured through ToColor with the
        // GetRotation value as the second argument. Null leaves the rectangle unfilled. The
        // outline set above is solid black in both cases.
        if (style.GetPageIndex() != null)
        {
            autoShape.FillFormat.FillType = Aspose.Slides.FillType.Solid;
            autoShape.FillFormat.SolidFillColor.Color = AnnotationShapeBuilder.ToColor(style.GetPageIndex(), style.GetRotation());
        }
        else
        {
            autoShape.FillFormat.FillType = Aspose.Slides.FillType.NoFill;
        }

        autoShape.TextFrame.Text = text;
        var paragraph = autoShape.TextFrame.Paragraphs[0];
        paragraph.ParagraphFormat.Alignment = Aspose.Slides.TextAlignment.Left;
        // Only the first portion of the first paragraph is formatted.
        var portion = paragraph.Portions[0].PortionFormat;

        // The font height is the GetOpacity value, or 12 when it is null.
        portion.FontHeight = style.GetOpacity() == null ? 12 : (float)style.GetOpacity();
        // If building FontData from the GetAuthor name throws any exception, the font falls back
        // to Arial.
        try
        {
            portion.LatinFont = new Aspose.Slides.FontData(style.GetAuthor());
        }
        catch (Exception)
        {
            portion.LatinFont = new Aspose.Slides.FontData("Arial");
        }

        // A System.Drawing font with the same name and point size is built only to measure the
        // text. The shape's width and height become that measurement: text measuring 80 by 18
        // gives an 80 by 18 shape, whatever the bounds were.
        var crtFont = new Font($"{portion.LatinFont.FontName}", portion.FontHeight, FontStyle.Regular, GraphicsUnit.Point);
        portion.FillFormat.FillType = Aspose.Slides.FillType.Solid;
        // The text colour comes from GetZOrder combined with the GetRotation value, the same
        // second argument used for the fill.
        portion.FillFormat.SolidFillColor.Color = AnnotationShapeBuilder.ToColor(style.GetZOrder(), style.GetRotation());
        var sizePt = AnnotationShapeBuilder.MeasureText(text, crtFont);
        autoShape.Width = sizePt.Width;
        autoShape.Height = sizePt.Height;
        // The outline width is the GetAlpha value, or 1 when it is null.
        autoShape.LineFormat.Width = style.GetAlpha() ?? 1;
        AnnotationShapeBuilder.ApplyDashStyle(autoShape, style.GetPenStyle());

        return autoShape;
    }

    private IGroupShape AddAnnotationFreehand(Presentation presentation, AnnotationStyle2 style)
    {
        // The colour, slide index and points come from the style getters, and the points are
        // parsed from the GetLabel string. The group is added to the slide before the empty check,
        // so an empty path still leaves an empty group on the slide.
        var color = AnnotationShapeBuilder.ToColor(style.GetZIndex(), style.GetOpacity());
        var slide = presentation.Slides[style.GetLineWidth() ?? 0];
        var pointList = SvgPathParser.ParsePoints(style.GetLabel());
        var groupShape = slide.Shapes.AddGroupShape();

        if (pointList.Count == 0)
        {
            return groupShape;
        }

        // Each consecutive pair of points becomes one line shape, so n points give n - 1 lines and
        // a single point gives none.
        for (int i = 0; i < pointList.Count - 1; i++)
        {
            var newPoint = pointList[i + 1];
            var width = (float)(newPoint.X - pointList[i].X);
            var height = (float)(newPoint.Y - pointList[i].Y);
            IAutoShape line;

            // Each line keeps a non-negative height, while its width may be negative. When Y
            // decreases, the line starts at the second point and both deltas are negated. For
            // (0,0) to (10,-5) the line starts at (10,-5) with width -10 and height 5.
            if (height >= 0)
            {
                line = groupShape.Shapes.AddAutoShape(ShapeType.Line, (float)pointList[i].X, (float)pointList[i].Y, width, height);
            }
            else
            {
                line = groupShape.Shapes.AddAutoShape(ShapeType.Line, (float)pointList[i + 1].X, (float)pointList[i + 1].Y, -width, -height);
            }
            line.LineFormat.Style = LineStyle.Single;
            line.LineFormat.JoinStyle = LineJoinStyle.Round;
            // The line width is the GetAlpha value, or 1.5 when it is null. Colour and dash style
            // are the same for every segment.
            line.LineFormat.Width = style.GetAlpha() ?? 1.5;
            line.LineFormat.CapStyle = LineCapStyle.Round;
            line.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.Solid;
            line.LineFormat.FillFormat.SolidFillColor.Color = color;
            AnnotationShapeBuilder.ApplyDashStyle(line, style.GetPenStyle());
        }

        // After all segments are added, the group's frame is set to the style's bounds, with no
        // flips and zero rotation.
        groupShape.Frame = new ShapeFrame(style.GetBounds().X, style.GetBounds().Y, style.GetBounds().Width, style.GetBounds().Height, NullableBool.False, NullableBool.False, 0f);

        return groupShape;
    }

    private void AddAnnotationPolyline(Presentation presentation, PolylineAnnotation annotation)
    {
        // SvgPath goes in through SetLabel, and AddAnnotationFreehand parses it into points.
        // PenColor goes in through SetZIndex, which is read back as the line colour.
        var style = new AnnotationStyle2();
        style.SetBounds(annotation.Box);
        style.SetAlpha(annotation.Opacity);
        style.SetAlpha(annotation.PageNumber);
        style.SetZIndex(annotation.PenColor);
        style.SetAlpha(annotation.PenStyle);
        style.SetAlpha(annotation.PenWidth);
        style.SetLabel(annotation.SvgPath);

        var autoShape = AddAnnotationFreehand(presentation, style);
        // The group, not the individual segments, carries the name built from the id.
        autoShape.Name = AnnotationShapeBuilder.ShapeName(annotation.Id);
        AnnotationShapeBuilder.AddComment(presentation, AnnotationShapeBuilder.CreateComment(annotation), new PointF(annotation.Box.X + annotation.Box.Width, annotation.Box.Y));
    }

    private void AddAnnotationArea(Presentation presentation, AreaAnnotation annotation)
    {
        // Area and ellipse annotations build the same AnnotationStyle5 and differ only in the
        // ShapeKind5 value passed to Text.
        var style = new AnnotationStyle5();
        style.ColorIndex(annotation.BackgroundColor);
        style.Bounds(annotation.Box);
        style.ColorIndex(annotation.Opacity);
        style.StrokeWidth(annotation.PageNumber);
        style.Priority(annotation.PenColor);
        style.ColorIndex(annotation.PenStyle);
        style.ColorIndex(annotation.PenWidth);
        style.Text(ShapeKind5.Rectangle);

        var autoShape = AnnotationShapeBuilder.AddShape(presentation, style);

        autoShape.Name = AnnotationShapeBuilder.ShapeName(annotation.Id);
        AnnotationShapeBuilder.AddComment(
            presentation,
            AnnotationShapeBuilder.CreateComment(annotation),
            new PointF(
                annotation.Box.X + annotation.Box.Width,
                annotation.Box.Y
            )
        );
    }

    private void AddAnnotationArrow(Presentation presentation, ArrowAnnotation annotation)
    {
        // Same properties as the distance connector apart from ArrowMode.Arrow, and no length
        // label is added.
        var properties = new AnnotationProperties();
        properties.SetBounds(annotation.Box);
        properties.SetAppearance(ArrowMode.Arrow);
        properties.SetValue(annotation.Opacity);
        properties.SetValue(annotation.PageNumber);
        properties.SetLayer(annotation.PenColor);
        properties.SetValue(annotation.PenStyle);
        properties.SetValue(annotation.PenWidth);

        var autoShape = AnnotationShapeBuilder.AddConnector(presentation, properties);

        autoShape.Name = AnnotationShapeBuilder.ShapeName(annotation.Id);
        
        AnnotationShapeBuilder.AddComment(
            presentation,
            AnnotationShapeBuilder.CreateComment(annotation),
            new PointF(
                annotation.Box.X + annotation.Box.Width,
                annotation.Box.Y
            )
        );
    }

    private void AddAnnotationPoint(Presentation presentation, PointAnnotation annotation)
    {
        // No shape is drawn for a point annotation; only the comment is added. It is anchored at
        // the bottom-right corner of the box, at (X + Width, Y + Height), while the other types
        // that add comments use the top-right corner.
        AnnotationShapeBuilder.AddComment(
            presentation,
            AnnotationShapeBuilder.CreateComment(annotation),
            new PointF(
                annotation.Box.X + annotation.Box.Width,
                annotation.Box.Y + annotation.Box.Height
            )
        );
    }

    private void AddAnnotationEllipse(Presentation presentation, EllipseAnnotation annotation)
    {
        // Same construction as AddAnnotationArea, with ShapeKind5.Ellipse.
        var style = new AnnotationStyle5();
        style.ColorIndex(annotation.BackgroundColor);
        style.Bounds(annotation.Box);
        style.ColorIndex(annotation.Opacity);
        style.StrokeWidth(annotation.PageNumber);
        style.Priority(annotation.PenColor);
        style.ColorIndex(annotation.PenStyle);
        style.ColorIndex(annotation.PenWidth);
        style.Text(ShapeKind5.Ellipse);

        var autoShape = AnnotationShapeBuilder.AddShape(presentation, style);
        autoShape.Name = AnnotationShapeBuilder.ShapeName(annotation.Id);
        AnnotationShapeBuilder.AddComment(presentation, AnnotationShapeBuilder.CreateComment(annotation), new PointF(annotation.Box.X + annotation.Box.Width, annotation.Box.Y));
    }

    private void AddAnnotationLink(Presentation presentation, LinkAnnotation annotation, List<ExtendedPortion> replacement)
    {
        // Links are applied only to URLs that parse as well-formed absolute URIs. Anything else,
        // including a null or empty URL, leaves the portions untouched.
        if (!Uri.IsWellFormedUriString(annotation.Url, UriKind.Absolute) || string.IsNullOrEmpty(annotation.Url))
        {
            return;
        }

        // When a background colour is set, the linked portions get it as the primary colour,
        // combined with Opacity.
        if (annotation.BackgroundColor.HasValue)
        {
            var color = annotation.BackgroundColor == null ? System.Drawing.Color.LightBlue : AnnotationShapeBuilder.ToColor(annotation.BackgroundColor, annotation.Opacity);

            var property = new ColorOptions2();
            property.SetPrimaryColor(color);
            AnnotationShapeBuilder.ApplyPortionFormat(replacement, property);
        }

        object state;
        AnnotationStyleMaps.Sentinel.SaveState(replacement, out state);
        annotation.StateBeforeAnnotation = state;

        // Each portion in the area gets its own Hyperlink to the same URL. The link is set on the
        // Original portion's format through IHyperlinkContainer.
        foreach (var highlight in replacement)
        {
            ((IHyperlinkContainer)highlight.Original.PortionFormat).HyperlinkClick = new Hyperlink(annotation.Url);
        }
    }

    private void AddAnnotationHighlight(Presentation presentation, HighlightAnnotation annotation, List<ExtendedPortion> replacement)
    {
        object state;
        AnnotationStyleMaps.Sentinel.SaveState(replacement, out state);
        annotation.StateBeforeAnnotation = state;
        // Only the colours that are present are set. With neither colour, ApplyPortionFormat still
        // runs with an empty options object.
        var property = new ColorOptions2();
        if (annotation.FontColor.HasValue)
        {
            property.SetSecondaryColor(AnnotationShapeBuilder.ToColor(annotation.FontColor, annotation.Opacity));
        }

        if (annotation.BackgroundColor.HasValue)
        {
            property.SetPrimaryColor(AnnotationShapeBuilder.ToColor(annotation.BackgroundColor, annotation.Opacity));
        }

        AnnotationShapeBuilder.ApplyPortionFormat(replacement, property);
    }

    private void AddAnnotationTextRedaction(Presentation presentation, TextRedactionAnnotation annotation, List<ExtendedPortion> replacement)
    {
        object state;
        AnnotationStyleMaps.Sentinel.SaveState(replacement, out state);
        annotation.StateBeforeAnnotation = state;

        var property = new ColorOptions2();
        // Both colour slots get the same value: FontColor with a null opacity, or DefaultColor
        // when FontColor is null.
        property.SetPrimaryColor(annotation.FontColor == null ? AnnotationStyleMaps.DefaultColor : AnnotationShapeBuilder.ToColor(annotation.FontColor, null));
        property.SetSecondaryColor(annotation.FontColor == null ? AnnotationStyleMaps.DefaultColor : AnnotationShapeBuilder.ToColor(annotation.FontColor, null));

        AnnotationShapeBuilder.ApplyPortionFormat(replacement, property);
    }

    private void AddAnnotationWatermark(Presentation presentation, WatermarkAnnotation annotation)
    {
        // One watermark shape is added to every slide, whatever PageNumber holds. The comment
        // after the loop is added only once.
        foreach (var slide in presentation.Slides)
        {
            // Initial frame: 4 in from Box's corner, as wide as the slide and 25 high. The size is
            // replaced below by the paragraph's measured size. SetTextWatermarkPosition replaces
            // the position, except that its default cases keep this offset.
            var autoShape = slide.Shapes.AddAutoShape(ShapeType.Rectangle, annotation.Box.X + 4, annotation.Box.Y + 4, presentation.SlideSize.Size.Width, 25);
            autoShape.ShapeLock.SelectLocked = true;
            autoShape.ShapeLock.SizeLocked = true;
            autoShape.ShapeLock.TextLocked = true;
            autoShape.ShapeLock.PositionLocked = true;
            autoShape.ShapeLock.EditPointsLocked = true;
            // Null or empty text becomes "WATERMARK". Turning off wrapping and setting the left
            // margin to zero keep the text on one line that starts at the shape's edge.
            autoShape.TextFrame.Text = string.IsNullOrEmpty(annotation.Text) ? "WATERMARK" : annotation.Text;
            autoShape.TextFrame.TextFrameFormat.MarginLeft = 0;
            autoShape.TextFrame.TextFrameFormat.WrapText = NullableBool.False;
            autoShape.TextFrame.Paragraphs[0].ParagraphFormat.Alignment = Aspose.Slides.TextAlignment.Left;
            autoShape.FillFormat.FillType = Aspose.Slides.FillType.NoFill;
            autoShape.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.NoFill;

            var portion = autoShape.TextFrame.Paragraphs[0].Portions[0];
            // If building FontData from FontFamily throws any exception, the font falls back to
            // Arial.
            try
            {
                portion.PortionFormat.LatinFont = new Aspose.Slides.FontData(annotation.FontFamily);
            }
            catch (Exception)
            {
                portion.PortionFormat.LatinFont = new Aspose.Slides.FontData("Arial");
            }

            portion.PortionFormat.FillFormat.FillType = Aspose.Slides.FillType.Solid;
            // Without Opacity, ToColor gets 0.5 in its place. The font height defaults to 12 when
            // FontSize is null.
            portion.PortionFormat.FillFormat.SolidFillColor.Color = annotation.Opacity.HasValue
                ? AnnotationShapeBuilder.ToColor(annotation.FontColor, annotation.Opacity)
                : AnnotationShapeBuilder.ToColor(annotation.FontColor, 0.5);
            portion.PortionFormat.FontHeight = annotation.FontSize.HasValue ? (float)annotation.FontSize.Value : 12;

            // The shape takes the measured size of its first paragraph. Angle, or 0 when it is
            // null, becomes the rotation before the shape is positioned.
            autoShape.Height = autoShape.TextFrame.Paragraphs[0].GetRect().Height;
            autoShape.Width = autoShape.TextFrame.Paragraphs[0].GetRect().Width;
            autoShape.Rotation = (float)annotation.Angle.GetValueOrDefault();

            SetTextWatermarkPosition(autoShape, annotation, presentation);

            autoShape.Name = AnnotationShapeBuilder.ShapeName(annotation.Id);

            // AutoScale recomputes the font size and centres the text on the slide. For a 720 by
            // 540 slide, diagonal = 900 and fixDimention = 2 × 1260 / 16 = 157.5. The font height
            // is set to 900 / 5 + 157.5 = 337.5, and the measuring font starts at (900 / 16 +
            // 157.5) / 2 = 106.875.
            if (annotation.AutoScale)
            {
                var rect = presentation.SlideSize.Size;
                double diagonal = Math.Sqrt(Math.Pow(rect.Height, 2) + Math.Pow(rect.Width, 2));

                var shapeWidth = ZenbeMex.ConvertUtil.PixelToPoint(diagonal);

                float fixDimention = 2 * (rect.Height + rect.Width) / 16;

                portion.PortionFormat.FontHeight = (float)(diagonal / 5 + fixDimention);

                // Centring uses the paragraph rectangle as measured at this point, before the loop
                // below changes the font height.
                autoShape.X = (rect.Width - autoShape.TextFrame.Paragraphs[0].GetRect().Width) / 2;
                autoShape.Y = (rect.Height - autoShape.TextFrame.Paragraphs[0].GetRect().Height) / 2;

                var font = new Font(annotation.FontFamily, (float)(diagonal / 16 + fixDimention) / 2);

                float fontSize = font.Size;

                // A 1 by 1 bitmap exists only to supply a Graphics object for MeasureString.
                var image = new Bitmap(1, 1);
                var graphics = Graphics.FromImage(image);

                var diviationSize = graphics.MeasureString(portion.Text, font);

                // While the measured width is larger than shapeWidth, the size drops by 1, the
                // portion's height follows it, and the shape moves 25 to the right. The loop stops
                // once the size falls below 10. Starting from 106.875 the sizes go 105.875,
                // 104.875 and so on. If the first measurement already fits, the body never runs
                // and the height stays at the value set above.
                while (diviationSize.Width > shapeWidth)
                {
                    fontSize--;

                    font.Dispose();
                    font = new Font(annotation.FontFamily, fontSize);

                    diviationSize = graphics.MeasureString(portion.Text, font);

                    portion.PortionFormat.FontHeight = fontSize;

                    autoShape.X += 25;

                    if (fontSize < 10)
                    {
                        break;
                    }
                }
                font.Dispose();
                graphics.Dispose();
                image.Dispose();
            }
        }

        // Anchored at the top-right corner of Box.
        AnnotationShapeBuilder.AddComment(presentation, AnnotationShapeBuilder.CreateComment(annotation), new PointF(annotation.Box.X + annotation.Box.Width, annotation.Box.Y));
    }

    private void SetTextWatermarkPosition(IAutoShape autoShape, WatermarkAnnotation watermarkAnnotation, Presentation presentation)
    {
        // Horizontal placement uses the width of the first paragraph's rectangle, not the shape's
        // width. On a 720-wide slide with a 200-wide paragraph, Center gives X = 260 and Right
        // gives 520. Any other value, such as None, leaves X unchanged.
        switch (watermarkAnnotation.HorizontalAlignment)
        {
            case GalnoRas.Annotation.Models.HorizontalAlignment.Left:
                autoShape.X = 0;
                break;
            case GalnoRas.Annotation.Models.HorizontalAlignment.Center:
                autoShape.X = (presentation.SlideSize.Size.Width - autoShape.TextFrame.Paragraphs[0].GetRect().Width) / 2;
                break;
            case GalnoRas.Annotation.Models.HorizontalAlignment.Right:
                autoShape.X = presentation.SlideSize.Size.Width - autoShape.TextFrame.Paragraphs[0].GetRect().Width;
                break;
            default:
                break;
        }

        // Vertical placement works the same way with the slide and paragraph heights. A 540-high
        // slide and a 40-high paragraph give Y = 250 for Center and 500 for Bottom; other values
        // leave Y unchanged.
        switch (watermarkAnnotation.VerticalAlignment)
        {
            case GalnoRas.Annotation.Models.VerticalAlignment.Top:
                autoShape.Y = 0;
                break;
            case GalnoRas.Annotation.Models.VerticalAlignment.Center:
                autoShape.Y = (presentation.SlideSize.Size.Height - autoShape.TextFrame.Paragraphs[0].GetRect().Height) / 2;
                break;
            case GalnoRas.Annotation.Models.VerticalAlignment.Bottom:
                autoShape.Y = presentation.SlideSize.Size.Height - autoShape.TextFrame.Paragraphs[0].GetRect().Height;
                break;
            default:
                break;
        }
    }
}
