/*
 * Renders annotation models onto a ZenbeMex Document in two passes. Process splits the incoming
 * list. Markup annotations are sorted with AnnotationOrderComparer and go to ApplyPrimary, which
 * pairs each with a BookmarkSpan of runs and then formats, replaces or hyperlinks that text.
 * Annotations that are neither links nor text markup go to ApplySecondary, which builds one
 * floating shape or shape group per annotation, places it on its page or pages and usually inserts
 * a comment for it. Link and replacement annotations have their span exported into
 * StateBeforeAnnotation before the text is changed, and every text handler ends with
 * DocumentAnnotationWriter.AddRepliesToComment for its span.
 */
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Options;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

/// <summary>
/// Concrete AnnotationProcessor for Document. Process drives ApplyPrimary and then ApplySecondary;
/// the extra objects parameter accepted by all three overrides is not read in their bodies.
/// </summary>
internal sealed class WordsAnnotationRenderer : AnnotationProcessor<Document>
{
    private readonly CultureInfo _culture;
    private readonly ICultureFormatter _cultureFormatter;
    public WordsAnnotationRenderer(CultureInfo culture, ICultureFormatter cultureFormatter)
    {
        _cultureFormatter = cultureFormatter;
        _culture = culture;
    }

    /// <summary>
    /// The two lists are built separately from the same input, so an annotation matching both
    /// filters would be handled in both passes.
    /// </summary>
    internal override void Process(Document document, List<AnnotationBase> annotations, params object[] objects)
    {
        List<AnnotationBase> markupAnnotations = AnnotationFilters.WhereMatching(annotations, AnnotationFilters.IsMarkupAnnotation);
        // The sort fixes the order in which spans are mapped and formatted in ApplyPrimary; the
        // shape list keeps its input order.
        markupAnnotations.Sort(new AnnotationOrderComparer());
        List<AnnotationBase> shapeAnnotations = AnnotationFilters.WhereSatisfying(annotations, AnnotationFilters.IsNotLinkOrTextMarkup);
        // Text changes run before any shape is built, so the LayoutCollector instances made in
        // ApplySecondary see the document with its text edits already applied.
        ApplyPrimary(document, markupAnnotations);
        ApplySecondary(document, shapeAnnotations);
    }

    protected override void ApplyPrimary(Document document, List<AnnotationBase> annotations, params object[] objects)
    {
        // Each pair joins an annotation to the span of runs it covers; annotation types without a
        // case fall to default and leave the span unchanged.
        foreach (KeyValuePair<AnnotationBase, BookmarkSpan> runPair in AnnotationWordsHelper.MapAnnotationsToRanges(document, annotations))
        {
            switch (runPair.Key.Type)
            {
                case AnnotationType.Link:
                    // The span is exported before HandleAddLinkAnnotation changes it; that handler
                    // exports the same span again and assigns StateBeforeAnnotation a second time.
                    AnnotationWordsHelper.ExportRangeToBase64(runPair.Value, out object linkStateBeforeAnnotation);
                    runPair.Key.StateBeforeAnnotation = linkStateBeforeAnnotation;
                    HandleAddLinkAnnotation(runPair.Value, runPair.Key as LinkAnnotation);
                    break;
                case AnnotationType.TextHighlight:
                    HandleAddTextHighlightAnnotation(runPair.Value, runPair.Key as HighlightAnnotation);
                    break;
                case AnnotationType.TextRedaction:
                    HandleAddTextRedactionAnnotation(runPair.Value, runPair.Key as TextRedactionAnnotation);
                    break;
                case AnnotationType.TextReplacement:
                    // The replacement text is written only after this export, so
                    // StateBeforeAnnotation holds the span as it was before the replacement.
                    AnnotationWordsHelper.ExportRangeToBase64(runPair.Value, out object replacementStateBeforeAnnotation);
                    runPair.Key.StateBeforeAnnotation = replacementStateBeforeAnnotation;
                    HandleAddTextReplacementAnnotation(runPair.Value, runPair.Key as ReplacementAnnotation);
                    break;
                case AnnotationType.TextStrikeout:
                    HandleAddTextStrikeoutAnnotation(runPair.Value, runPair.Key as StrikeoutAnnotation);
                    break;
                case AnnotationType.TextUnderline:
                    HandleAddTextUnderlineAnnotation(runPair.Value, runPair.Key as UnderlineAnnotation);
                    break;
                case AnnotationType.TextSquiggly:
                    HandleTextSquigglyAnnotation(runPair.Value, runPair.Key as SquigglyAnnotation);
                    break;
                default: break;
            }
        }
    }

    protected override void ApplySecondary(Document document, List<AnnotationBase> annotations, params object[] objects)
    {
        foreach (AnnotationBase annotation in annotations)
        {
            // An AnnotatorException from any step is caught here, so the loop carries on with the
            // next annotation; nothing in this method undoes steps already taken for the failed
            // one.
            try
            {
                // A new LayoutCollector is made for each annotation, and its Document is what
                // every shape builder below receives.
                var layoutCollector = new LayoutCollector(document);
                ShapeBase shape = null;
                switch (annotation.Type)
                {
                    case AnnotationType.Area:
                        shape = ApplyAreaAnnotation(layoutCollector.Document, annotation as AreaAnnotation); break;
                    case AnnotationType.Arrow:
                        shape = ApplyArrowAnnotation(layoutCollector.Document, annotation as ArrowAnnotation); break;
                    case AnnotationType.Point:
                        shape = ApplyPointAnnotation(layoutCollector.Document, annotation as PointAnnotation); break;
                    case AnnotationType.Distance:
                        shape = ApplyDistanceAnnotation(layoutCollector.Document, annotation as DistanceAnnotation); break;
                    case AnnotationType.Ellipse:
                        shape = ApplyEllipseAnnotation(layoutCollector.Document, annotation as EllipseAnnotation); break;
                    case AnnotationType.Polyline:
                        shape = ApplyPolylineAnnotation(layoutCollector.Document, annotation as PolylineAnnotation); break;
                    case AnnotationType.TextField:
                        shape = ApplyTextFieldAnnotation(layoutCollector.Document, annotation as TextFieldAnnotation); break;
                    case AnnotationType.Watermark:
                        shape = ApplyWatermarkAnnotation(layoutCollector.Document, annotation as WatermarkAnnotation); break;
                    case AnnotationType.ResourcesRedaction:
                        shape = ApplyResourceRedactionAnnotation(layoutCollector.Document, annotation as ResourcesRedactionAnnotation); break;
                    case AnnotationType.Image:
                        shape = ApplyImageAnnotation(layoutCollector.Document, annotation as ImageAnnotation); break;
                    // Unlisted types skip placement and comment insertion entirely.
                    default:
                        continue;
                }

                if (annotation.Type != AnnotationType.Watermark)
                {
                    // PageNumber is treated as zero-based and passed on as one-based; for example,
                    // PageNumber 2 gives page 3, and a null PageNumber gives page 1.
                    AnnotationWordsHelper.PlaceShapeOnPage(shape, layoutCollector, (annotation.PageNumber ?? 0) + 1, annotation.Id);
                }
                else
                {
                    // A watermark is the only type placed through PlaceShapeOnPages, and its
                    // builder returns a Shape, so the cast holds for it.
                    AnnotationWordsHelper.PlaceShapeOnPages((Shape)shape, layoutCollector, annotation.Id);
                }

                // Resource redactions get their black box but no comment; every other placed type
                // gets one.
                if (annotation.Type != AnnotationType.ResourcesRedaction)
                {
                    DocumentAnnotationWriter.InsertAnnotationComment(annotation, document);
                }
            }
            catch (AnnotatorException)
            {
            }
        }
    }

    /// <summary>
    /// The cursor image is centered on the box's X and Y; the box's own width and height are not
    /// used.
    /// </summary>
    private Shape ApplyPointAnnotation(Document document, PointAnnotation pointAnnotation)
    {
        var shape = new Shape(document, ShapeType.Image)
        {
            RelativeHorizontalPosition = RelativeHorizontalPosition.Page,
            RelativeVerticalPosition = RelativeVerticalPosition.Page,
        };
        // The image comes from a resource embedded in the running assembly, so a missing resource
        // makes the stream null before any shape is placed.
        Image image = Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GalnoRas.Annotation.Projects.Words.resources.words_pointanno_cursor.png"));
        shape.ImageData.SetImage(image);

        // Subtracting half the image size centers it on the point; for a 32 by 32 image at X 100,
        // Y 200, the bounds become (84, 184, 32, 32).
        shape.Bounds = new RectangleF(pointAnnotation.Box.X - image.Width / 2f, pointAnnotation.Box.Y - image.Height / 2f, image.Width, image.Height);

        shape.BehindText = false;
        shape.WrapType = WrapType.None;

        // The image is disposed only after SetImage and after its width and height have been read
        // for the bounds.
        image.Dispose();
        return shape;
    }

    /// <summary>
    /// Draws a line across the box with an arrowhead at both ends; opacity falls back to 0.5, and
    /// stroke color and weight change only when the annotation sets them.
    /// </summary>
    private Shape ApplyDistanceAnnotation(Document document, DistanceAnnotation distanceAnnotation)
    {
        var shape = AnnotationWordsHelper.CreateShape(document, distanceAnnotation.Opacity ?? 0.5,
            distanceAnnotation.Box.X, distanceAnnotation.Box.Y, distanceAnnotation.Box.Width, distanceAnnotation.Box.Height);
        shape.Stroke.StartArrowType = ArrowType.Arrow;
        shape.Stroke.EndArrowType = ArrowType.Arrow;
        if (distanceAnnotation.PenColor != null)
        {
            // Color.FromArgb(int) reads the packed value as alpha, red, green and blue bytes.
            shape.StrokeColor = Color.FromArgb(distanceAnnotation.PenColor.Value);
        }
        if (distanceAnnotation.PenWidth != null)
        {
            shape.StrokeWeight = distanceAnnotation.PenWidth.Value;
        }
        AnnotationWordsHelper.ApplyDashStyle(shape, distanceAnnotation.PenStyle);
        return shape;
    }

    /// <summary>
    /// Same as the distance shape except that only the end gets an arrowhead, and the arrow type is
    /// set after the pen values.
    /// </summary>
    private Shape ApplyArrowAnnotation(Document document, ArrowAnnotation arrowAnnotation)
    {
        var shape = AnnotationWordsHelper.CreateShape(document, arrowAnnotation.Opacity ?? 0.5,
            arrowAnnotation.Box.X, arrowAnnotation.Box.Y, arrowAnnotation.Box.Width, arrowAnnotation.Box.Height);
        if (arrowAnnotation.PenColor != null)
        {
            shape.StrokeColor = Color.FromArgb(arrowAnnotation.PenColor.Value);
        }
        if (arrowAnnotation.PenWidth != null)
        {
            shape.StrokeWeight = arrowAnnotation.PenWidth.Value;
        }
        shape.Stroke.EndArrowType = ArrowType.Arrow;
        AnnotationWordsHelper.ApplyDashStyle(shape, arrowAnnotation.PenStyle);
        return shape;
    }

    /// <summary>
    /// Turns the SVG path into points and joins each consecutive pair with its own line shape
    /// inside one group positioned on the page.
    /// </summary>
    private GroupShape ApplyPolylineAnnotation(Document document, PolylineAnnotation polyline)
    {
        var points = SvgPathParser.ParsePoints(polyline.SvgPath);
        var polylineGroup = new GroupShape(document)
        {
            RelativeHorizontalPosition = RelativeHorizontalPosition.Page,
            RelativeVerticalPosition = RelativeVerticalPosition.Page
        };
        // With n points the loop draws n - 1 segments; a path that yields a single point or none
        // leaves the group empty.
        for (int i = 0, lineCount = points.Count - 1; i < lineCount; i++)
        {
            // Segment offsets are taken relative to the box origin and sizes are the raw deltas,
            // which can be negative; for example, points (10, 20) and (40, 60) with the box at
            // (10, 20) give a segment at (0, 0) sized 30 by 40.
            var shape = AnnotationWordsHelper.CreateShape(document, polyline.Opacity ?? 0.5, points[i].X - polyline.Box.X, points[i].Y - polyline.Box.Y,
                points[i + 1].X - points[i].X, points[i + 1].Y - points[i].Y);
            if (polyline.PenColor != null)
            {
                shape.StrokeColor = Color.FromArgb(polyline.PenColor.Value);
            }
            if (polyline.PenWidth != null)
            {
                shape.StrokeWeight = polyline.PenWidth.Value;
            }
            AnnotationWordsHelper.ApplyDashStyle(shape, polyline.PenStyle);
            polylineGroup.AppendChild(shape);
        }

        polylineGroup.Bounds = new RectangleF(polyline.Box.X, polyline.Box.Y, polyline.Box.Width, polyline.Box.Height);
        polylineGroup.Width = polyline.Box.Width;
        polylineGroup.Height = polyline.Box.Height;
        // The coordinate size matches the group's size, so child offsets line up one to one with
        // the box, except that the casts drop fractions; a width of 150.7 becomes 150.
        polylineGroup.CoordSize = new Size((int)polyline.Box.Width, (int)polyline.Box.Height);
        return polylineGroup;
    }

    /// <summary>
    /// Covers the box with a black-filled rectangle positioned relative to the page.
    /// </summary>
    private Shape ApplyResourceRedactionAnnotation(Document document, ResourcesRedactionAnnotation resourcesRedactionAnnotation)
    {
        var shape = new Shape(document, ShapeType.Rectangle)
        {
            RelativeHorizontalPosition = RelativeHorizontalPosition.Page,
            RelativeVerticalPosition = RelativeVerticalPosition.Page
        };
        shape.Bounds = new RectangleF(resourcesRedactionAnnotation.Box.X, resourcesRedactionAnnotation.Box.Y,
            resourcesRedactionAnnotation.Box.Width, resourcesRedactionAnnotation.Box.Height);
        shape.Width = resourcesRedactionAnnotation.Box.Width;
        shape.Height = resourcesRedactionAnnotation.Box.Height;
        shape.FillColor = Color.Black;
        return shape;
    }


    /// <summary>
    /// The annotation's values go into ShapeStyle4 as they stand, nulls included, and
    /// ApplyShapeStyle applies them and returns the shape handed back to the caller.
    /// </summary>
    private Shape ApplyEllipseAnnotation(Document document, EllipseAnnotation ellipseAnnotation)
    {
        var shape = new Shape(document, ShapeType.Ellipse);
        var shapeStyle = new ShapeStyle4();
        shapeStyle.SetBackgroundColor(ellipseAnnotation.BackgroundColor);
        shapeStyle.SetBounds(new RectangleF(ellipseAnnotation.Box.X, ellipseAnnotation.Box.Y, ellipseAnnotation.Box.Width, ellipseAnnotation.Box.Height));
        shapeStyle.SetOpacity(ellipseAnnotation.Opacity);
        shapeStyle.SetStrokeWidth(ellipseAnnotation.PenColor);
        shapeStyle.SetStrokeStyle(ellipseAnnotation.PenStyle);
        shapeStyle.SetStrokeWeight(ellipseAnnotation.PenWidth);
        return AnnotationWordsHelper.ApplyShapeStyle(shape, shapeStyle);
    }

    /// <summary>
    /// Draws the annotation with ImageAnnotationRenderer for the Words document type and sets only
    /// the bounds through ShapeStyle4.
    /// </summary>
    private Shape ApplyImageAnnotation(Document document, ImageAnnotation imageAnnotation)
    {
        var shape = new Shape(document, ShapeType.Image);
        var shapeStyle = new ShapeStyle4();
        shapeStyle.SetBounds(new RectangleF(imageAnnotation.Box.X, imageAnnotation.Box.Y, 
                imageAnnotation.Box.Width, imageAnnotation.Box.Height));

        shape.ImageData.SetImage(ImageAnnotationRenderer.RenderAnnotationImage(imageAnnotation, DocumentType.Words));
        // The alternative text tags the shape with the annotation id; for example, Id 7 gives
        // "GalnoRas.Img7".
        shape.AlternativeText = $"GalnoRas.Img{imageAnnotation.Id}";

        // Rotation is changed only when an angle is given.
        if (imageAnnotation.Angle != null)
        {
            shape.Rotation = imageAnnotation.Angle.Value;
        }
        shape = AnnotationWordsHelper.ApplyShapeStyle(shape, shapeStyle);
        // ZOrder is set on the shape that ApplyShapeStyle returns, after the style has been
        // applied.
        shape.ZOrder = imageAnnotation.ZIndex;
        return shape;
    }

    /// <summary>
    /// Built the same way as the ellipse, but on a rectangle shape.
    /// </summary>
    private Shape ApplyAreaAnnotation(Document document, AreaAnnotation areaAnnotation)
    {
        var shape = new Shape(document, ShapeType.Rectangle);
        var shapeStyle = new ShapeStyle4();
        shapeStyle.SetBackgroundColor(areaAnnotation.BackgroundColor);
        shapeStyle.SetBounds(new RectangleF(areaAnnotation.Box.X, areaAnnotation.Box.Y, areaAnnotation.Box.Width, areaAnnotation.Box.Height));
        shapeStyle.SetOpacity(areaAnnotation.Opacity);
        shapeStyle.SetStrokeWidth(areaAnnotation.PenColor);
        shapeStyle.SetStrokeStyle(areaAnnotation.PenStyle);
        shapeStyle.SetStrokeWeight(areaAnnotation.PenWidth);
        return AnnotationWordsHelper.ApplyShapeStyle(shape, shapeStyle);
    }

    /// <summary>
    /// Passes the box, text, alignment, font, background, opacity and pen values into
    /// AnnotationStyle4 as they stand; LineStyle is called four times with different values.
    /// ApplyTextShapeModel then writes the collected style onto the text box.
    /// </summary>
    private Shape ApplyTextFieldAnnotation(Document document, TextFieldAnnotation textFieldAnnotation)
    {
        var shape = new Shape(document, ShapeType.TextBox);
        var textStyle = new AnnotationStyle4();
        textStyle.Bounds(new RectangleF(textFieldAnnotation.Box.X, textFieldAnnotation.Box.Y,
            textFieldAnnotation.Box.Width, textFieldAnnotation.Box.Height));
        textStyle.Title(textFieldAnnotation.Text);
        textStyle.TextAlignment(textFieldAnnotation.TextHorizontalAlignment);
        textStyle.LineStyle(textFieldAnnotation.FontColor);
        textStyle.FontName(textFieldAnnotation.FontFamily);
        textStyle.LineStyle(textFieldAnnotation.FontSize);
        textStyle.Scale(textFieldAnnotation.BackgroundColor);
        textStyle.BorderWidth(textFieldAnnotation.Opacity);
        textStyle.LineStyle(textFieldAnnotation.PenStyle);
        textStyle.LineStyle(textFieldAnnotation.PenWidth);
        AnnotationWordsHelper.ApplyTextShapeModel(document, shape, textStyle);
        return shape;
    }

    /// <summary>
    /// Builds a plain-text shape from the watermark's text, font, alignment and angle; when
    /// AutoScale is set, the font size and bounds are recomputed so the text fits the width of the
    /// first page.
    /// </summary>
    private Shape ApplyWatermarkAnnotation(Document document, WatermarkAnnotation wmAnnotation)
    {
        var shape = new Shape(document, ShapeType.TextPlainText);
        var wmShape = new AnnotationStyle4();
        wmShape.Bounds(new RectangleF(wmAnnotation.Box.X, wmAnnotation.Box.Y, wmAnnotation.Box.Width, wmAnnotation.Box.Height));
        wmShape.Title(wmAnnotation.Text);
        wmShape.LineStyle(wmAnnotation.FontColor);
        wmShape.FontName(wmAnnotation.FontFamily);
        wmShape.LineStyle(wmAnnotation.FontSize);
        wmShape.ContentAlignment(wmAnnotation.HorizontalAlignment);
        wmShape.VerticalPlacement(wmAnnotation.VerticalAlignment);
        wmShape.Scale(wmAnnotation.Angle);
        // Sizing starts at half the first page's diagonal; for a 612 by 792 point page the
        // diagonal is about 1000.9, so the first size is about 500.5.
        if (wmAnnotation.AutoScale)
        {
            //calculate document area diagonal 
            double diag = Math.Sqrt(Math.Pow(document.GetPageInfo(0).HeightInPoints, 2) + Math.Pow(document.GetPageInfo(0).WidthInPoints, 2));
            //calculate diagonalWidth = half document diagonal
            wmShape.LineStyle((double?)(diag / 2));
            //load font with fontSize = diagonalWidth
            System.Drawing.Font font = new System.Drawing.Font(wmAnnotation.FontFamily, (float)(diag / 2));
            var initialFontHeight = font.Size;
            // The 1 by 1 bitmap only supplies a Graphics object for measuring the text; nothing is
            // drawn on it.
            var img = new Bitmap(1, 1);
            Graphics drawing = Graphics.FromImage(img);
            //check textWidth > page width
            SizeF textSize = drawing.MeasureString(wmShape.Title(), font);
            double textWidth = ConvertUtil.PixelToPoint(textSize.Width);
            // Each pass lowers the size by one point and measures again; if the text already fits
            // at the start, the box bounds and the half-diagonal size stay as they are.
            while (textWidth > document.GetPageInfo(0).WidthInPoints)
            {
                //it is true - reduce fontSize and repeat check
                initialFontHeight--;
                font.Dispose();
                font = new System.Drawing.Font(wmAnnotation.FontFamily, initialFontHeight);
                textSize = drawing.MeasureString(wmShape.Title(), font);

                double textHeight = ConvertUtil.PixelToPoint(textSize.Height);
                textWidth = ConvertUtil.PixelToPoint(textSize.Width);
                // Once scaling begins, the bounds are replaced by the measured text size at origin
                // (0, 0), so the box's own position is dropped.
                wmShape.Bounds(new RectangleF(0, 0, (float)textWidth, (float)textHeight));
                wmShape.LineStyle((double?)initialFontHeight);
                // The loop also stops once the size falls below 10; for example, starting from
                // 500.5 it measures at 9.5 and stops there even if the text is still too wide.
                if (initialFontHeight < 10)
                {
                    break;
                }
            }
            font.Dispose();
            drawing.Dispose();
            img.Dispose();
        }
        AnnotationWordsHelper.ApplyTextShapeModel(document, shape, wmShape);
        return shape;
    }

    /// <summary>
    /// Stores the span's exported state, turns the span into a hyperlink to the annotation's Url,
    /// and then adds the replies.
    /// </summary>
    private void HandleAddLinkAnnotation(BookmarkSpan span, LinkAnnotation linkAnnotation)
    {
        AnnotationWordsHelper.ExportRangeToBase64(span, out object state);
        linkAnnotation.StateBeforeAnnotation = state;
        AnnotationWordsHelper.InsertHyperlinkAtBookmark(span, linkAnnotation.Url, linkAnnotation);
        DocumentAnnotationWriter.AddRepliesToComment(span, linkAnnotation);
    }

    /// <summary>
    /// The background color becomes the primary color and the font color the secondary color, each
    /// combined with the annotation's opacity; a color that is not set is left off the options.
    /// </summary>
    private void HandleAddTextHighlightAnnotation(BookmarkSpan span, HighlightAnnotation annotation)
    {
        var textHighlightStyles = new ColorOptions();
        if (annotation.BackgroundColor != null)
        {
            textHighlightStyles.PrimaryColor(AnnotationWordsHelper.BuildColorWithOpacity(annotation.BackgroundColor, annotation.Opacity));
        }
        if (annotation.FontColor != null)
        {
            textHighlightStyles.SecondaryColor(AnnotationWordsHelper.BuildColorWithOpacity(annotation.FontColor, annotation.Opacity));
        }
        AnnotationWordsHelper.ApplyFormattingBetweenRuns(span.StartRun, span.EndRun, textHighlightStyles);
        DocumentAnnotationWriter.AddRepliesToComment(span, annotation);
    }

    /// <summary>
    /// The primary color is black unless a font color is given, and that color is built with no
    /// opacity; the IsUnderlined flag is always set.
    /// </summary>
    private void HandleAddTextRedactionAnnotation(BookmarkSpan span, TextRedactionAnnotation annotation)
    {
        var textRedactionStyles = new ColorOptions();
        textRedactionStyles.PrimaryColor(annotation.FontColor == null ? Color.Black : AnnotationWordsHelper.BuildColorWithOpacity(annotation.FontColor, null));
        textRedactionStyles.IsUnderlined(true);
        AnnotationWordsHelper.ApplyFormattingBetweenRuns(span.StartRun, span.EndRun, textRedactionStyles);
        DocumentAnnotationWriter.AddRepliesToComment(span, annotation);
    }

    /// <summary>
    /// The span is exported before SetBookmarkText overwrites it; the font size falls back to 12
    /// when it is not set.
    /// </summary>
    private void HandleAddTextReplacementAnnotation(BookmarkSpan span, ReplacementAnnotation replacementStyles)
    {
        AnnotationWordsHelper.ExportRangeToBase64(span, out object state);
        replacementStyles.StateBeforeAnnotation = state;
        AnnotationWordsHelper.SetBookmarkText(span, replacementStyles.TextToReplace, replacementStyles.FontSize ?? 12, replacementStyles.BackgroundColor);
        DocumentAnnotationWriter.AddRepliesToComment(span, replacementStyles);
    }

    /// <summary>
    /// The IsBold flag is always set. Only the font color goes through BuildColorWithOpacity; the
    /// background color is read directly as a packed ARGB value.
    /// </summary>
    private void HandleAddTextStrikeoutAnnotation(BookmarkSpan span, StrikeoutAnnotation annotation)
    {
        var textStrikeoutStyles = new ColorOptions();
        textStrikeoutStyles.IsBold(true);
        if (annotation.FontColor != null)
        {
            textStrikeoutStyles.SecondaryColor(AnnotationWordsHelper.BuildColorWithOpacity(annotation.FontColor, annotation.Opacity));
        }
        if (annotation.BackgroundColor != null)
        {
            textStrikeoutStyles.PrimaryColor(Color.FromArgb((int)annotation.BackgroundColor));
        }
        AnnotationWordsHelper.ApplyFormattingBetweenRuns(span.StartRun, span.EndRun, textStrikeoutStyles);
        DocumentAnnotationWriter.AddRepliesToComment(span, annotation);
    }

    /// <summary>
    /// The IsItalic flag is always set, and the tertiary color is black unless UnderlineColor is
    /// set; the font and background colors are handled as in the strikeout handler.
    /// </summary>
    private void HandleAddTextUnderlineAnnotation(BookmarkSpan span, UnderlineAnnotation annotation)
    {
        var textUnderlineStyles = new ColorOptions();
        textUnderlineStyles.IsItalic(true);
        textUnderlineStyles.TertiaryColor(annotation.UnderlineColor == null ? Color.Black : Color.FromArgb((int)annotation.UnderlineColor));
        if (annotation.FontColor != null)
        {
            textUnderlineStyles.SecondaryColor(AnnotationWordsHelper.BuildColorWithOpacity(annotation.FontColor, annotation.Opacity));
        }
        if (annotation.BackgroundColor != null)
        {
            textUnderlineStyles.PrimaryColor(Color.FromArgb((int)annotation.BackgroundColor));
        }
        AnnotationWordsHelper.ApplyFormattingBetweenRuns(span.StartRun, span.EndRun, textUnderlineStyles);
        DocumentAnnotationWriter.AddRepliesToComment(span, annotation);
    }

    /// <summary>
    /// The IsStrikeout flag is always set, and the tertiary color is black unless SquigglyColor is
    /// set; the font and background colors are handled as in the strikeout handler.
    /// </summary>
    private void HandleTextSquigglyAnnotation(BookmarkSpan span, SquigglyAnnotation annotation)
    {
        var squigglyStyles = new ColorOptions();
        squigglyStyles.IsStrikeout(true);
        squigglyStyles.TertiaryColor(annotation.SquigglyColor == null ? Color.Black : Color.FromArgb((int)annotation.SquigglyColor));
        if (annotation.FontColor != null)
        {
            squigglyStyles.SecondaryColor(AnnotationWordsHelper.BuildColorWithOpacity(annotation.FontColor, annotation.Opacity));
        }
        if (annotation.BackgroundColor != null)
        {
            squigglyStyles.PrimaryColor(Color.FromArgb((int)annotation.BackgroundColor));
        }
        AnnotationWordsHelper.ApplyFormattingBetweenRuns(span.StartRun, span.EndRun, squigglyStyles);
        DocumentAnnotationWriter.AddRepliesToComment(span, annotation);
    }
}
