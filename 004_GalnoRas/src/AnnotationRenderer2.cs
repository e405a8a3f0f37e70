/*
 * Draws annotation models onto a raster image of type SelneNo.Image. ApplyPrimary and
 * ApplySecondary both walk a list of annotations and dispatch on each item's Type to a matching
 * DrawAnnotation overload: ApplyPrimary covers the text markup kinds and ApplySecondary covers
 * shapes, measurements, pictures, text fields and watermarks. Each overload creates its own
 * SelneNo.Graphics on the same image, so later annotations paint over earlier ones. Shared helpers
 * turn integer color codes and opacities into brushes, apply pen dash styles, and measure text
 * with System.Drawing to size distance labels and place watermarks.
 */
using System;

using System.Collections.Generic;

using System.Drawing;

using System.Linq;


using Models = GalnoRas.Annotation.Models;

using Options = GalnoRas.Annotation.Options;



/// <summary> 

/// Class intended for drawing annotations on image files.

/// </summary>

internal sealed class AnnotationRenderer2 : AnnotationProcessor<SelneNo.Image>

{

    /// <summary>

    /// Culture info

    /// </summary>

    private readonly System.Globalization.CultureInfo culture;



    /// <summary>

    /// Culture formatter

    /// </summary>

    private readonly ICultureFormatter formatter;



    /// <summary>

    /// Image annotation renderer initialization

    /// </summary>

    /// <param name="culture"> An instance of System.Culture.CultureInfo, that specify culture info</param>

    /// <param name="formatter">Culture formatter</param>

    public AnnotationRenderer2(System.Globalization.CultureInfo culture, ICultureFormatter formatter)

    {

        this.culture = culture;

        this.formatter = formatter;

    }



    /// <summary>

    /// Draws text markup annotations by their type

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotations">Collection of annotations.</param>   

    protected override void ApplyPrimary(SelneNo.Image image, List<Models.AnnotationModels.AnnotationBase> annotations, params object[] args)

    {

        // Items are drawn in list order, and any Type not matched by a case is skipped. The Type
        // value must match the runtime class, because `as` yields null on a mismatch and every
        // overload reads the annotation's members directly.
        foreach (var item in annotations)

        {

            var annotationType = item.Type;

            switch (annotationType)

            {

                case Options.AnnotationType.TextHighlight:

                    // Highlight and text redaction both go through DrawAnnotationInternal.
                    // Underline and strikeout draw their own lines.
                    DrawAnnotation(image, item as Models.AnnotationModels.HighlightAnnotation);

                    break;

                case Options.AnnotationType.TextRedaction:

                    DrawAnnotation(image, item as Models.AnnotationModels.TextRedactionAnnotation);

                    break;

                case Options.AnnotationType.TextUnderline:

                    DrawAnnotation(image, item as Models.AnnotationModels.UnderlineAnnotation);

                    break;

                case Options.AnnotationType.TextStrikeout:

                    DrawAnnotation(image, item as Models.AnnotationModels.StrikeoutAnnotation);

                    break;

            }

        }

    }



    /// <summary>

    /// Draws shape, image and text annotations by their type

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotations">Collection of annotations.</param>   

    protected override void ApplySecondary(SelneNo.Image image, List<Models.AnnotationModels.AnnotationBase> annotations, params object[] args)

    {

        // Same dispatch pattern as ApplyPrimary, for the non-markup kinds. TextField reuses the
        // Area overload for its frame, so a change to area drawing also changes text fields.
        foreach (var item in annotations)

        {

            var annotationType = item.Type;

            switch (annotationType)

            {

                case Options.AnnotationType.Area:

                    DrawAnnotation(image, item as Models.AnnotationModels.AreaAnnotation);

                    break;

                case Options.AnnotationType.Arrow:

                    DrawAnnotation(image, item as Models.AnnotationModels.ArrowAnnotation);

                    break;

                case Options.AnnotationType.Ellipse:

                    DrawAnnotation(image, item as Models.AnnotationModels.EllipseAnnotation);

                    break;

                case Options.AnnotationType.Distance:

                    DrawAnnotation(image, item as Models.AnnotationModels.DistanceAnnotation);

                    break;

                case Options.AnnotationType.Point:

                    DrawAnnotation(image, item as Models.AnnotationModels.PointAnnotation);

                    break;

                case Options.AnnotationType.Image:

                    DrawAnnotation(image, item as Models.AnnotationModels.ImageAnnotation);

                    break;

                case Options.AnnotationType.TextField:

                    DrawAnnotation(image, item as Models.AnnotationModels.TextFieldAnnotation);

                    break;

                case Options.AnnotationType.ResourcesRedaction:

                    DrawAnnotation(image, item as Models.AnnotationModels.ResourcesRedactionAnnotation);

                    break;

                case Options.AnnotationType.Polyline:

                    DrawAnnotation(image, item as Models.AnnotationModels.PolylineAnnotation);

                    break;

                case Options.AnnotationType.Watermark:

                    DrawAnnotation(image, item as Models.AnnotationModels.WatermarkAnnotation);

                    break;

            }

        }

    }



    /// <summary>

    /// Draws an instance of highlight annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.HighlightAnnotation annotation)

    {

        // Without a background color the highlight is yellow. In either case the alpha is then
        // forced to 120 of 255, so the text beneath stays visible.
        var color = annotation.BackgroundColor.HasValue ? SelneNo.Color.FromArgb(annotation.BackgroundColor.Value) : SelneNo.Color.Yellow;

        var drawingParams = new AnnotationStyle3();

        drawingParams.SetColor(SelneNo.Color.FromArgb(120, color));

        // DrawAnnotationInternal uses this width value as the fill brush opacity, so the highlight
        // fill is drawn at 0.3 opacity.
        drawingParams.SetWidth(0.3f);

        // The annotation opacity becomes the outline pen's opacity. When it is null,
        // DrawAnnotationInternal falls back to 0.5.
        drawingParams.SetOpacity(annotation.Opacity);

        drawingParams.SetPoints(annotation.Points);

        DrawAnnotationInternal(image, drawingParams);

    }



    /// <summary>

    /// Draws an instance of text redaction annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.TextRedactionAnnotation annotation)

    {

        var drawingParams = new AnnotationStyle3();

        // Black with a width value of 1 gives a fully opaque fill in DrawAnnotationInternal, which
        // hides the covered text. No opacity is set here.
        drawingParams.SetColor(SelneNo.Color.Black);

        drawingParams.SetWidth(1f);

        drawingParams.SetPoints(annotation.Points);

        DrawAnnotationInternal(image, drawingParams);

    }



    /// <summary>

    /// Draws an instance of underline annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.UnderlineAnnotation annotation)

    {

        var allPairs = annotation.Points;

        var gr = new SelneNo.Graphics(image);

        var blendColor = System.Drawing.Color.Black;

        // A fully transparent image background (all four channels zero) counts as white. Any other
        // background color becomes the target that the black line fades toward.
        var textColor = image.BackgroundColor.ToArgb() != System.Drawing.Color.FromArgb(0, 0, 0, 0).ToArgb() ? System.Drawing.Color.FromArgb(image.BackgroundColor.A, image.BackgroundColor.R, image.BackgroundColor.G, image.BackgroundColor.B) : System.Drawing.Color.White;

        // Each channel is moved from black toward the background by (1 - opacity), and a null
        // opacity means 1. Example on a white background with opacity 0.5: R = 0 - (int)((0 - 255)
        // * 0.5) = 0 - (-127) = 127, giving mid grey. With opacity 1 the factor is 0 and the line
        // stays pure black. Alpha stays at black's 255.
        blendColor = System.Drawing.Color.FromArgb(blendColor.A, (int)blendColor.R - (int)((blendColor.R - textColor.R) * (1 - (annotation.Opacity ?? 1))), (int)blendColor.G - (int)((blendColor.G - textColor.G) * (1 - (annotation.Opacity ?? 1))), (int)blendColor.B - (int)((blendColor.B - textColor.B) * (1 - (annotation.Opacity ?? 1))));

        var pen = new SelneNo.Pen(new SelneNo.Brushes.SolidBrush(SelneNo.Color.FromArgb(blendColor.A, blendColor.R, blendColor.G, blendColor.B)));

        // The loop reads the sorted points in groups of four, one group per text quad, so the list
        // is expected to hold a multiple of four points.
        allPairs = PointGeometry.SortQuadPoints(allPairs);

        for (int i = 0; i < allPairs.Count; i = i + 4)

        {

            // Each underline runs from the second point of its group to the fourth. After sorting,
            // these are the quad's bottom corners.
            gr.DrawLine(pen, new SelneNo.PointF(allPairs[i + 1].X, allPairs[i + 1].Y), new SelneNo.PointF(allPairs[i + 3].X, allPairs[i + 3].Y));

        }

    }



    /// <summary>

    /// Draws an instance of strikeout annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.StrikeoutAnnotation annotation)

    {

        var allPairs = annotation.Points;



        var gr = new SelneNo.Graphics(image);

        var blendColor = System.Drawing.Color.Black;

        // Background handling and color blending are the same as for underline: a transparent
        // background is treated as white, and the line fades from black toward the background by
        // (1 - opacity).
        var textColor = image.BackgroundColor.ToArgb() != System.Drawing.Color.FromArgb(0, 0, 0, 0).ToArgb() ? System.Drawing.Color.FromArgb(image.BackgroundColor.A, image.BackgroundColor.R, image.BackgroundColor.G, image.BackgroundColor.B) : System.Drawing.Color.White;

        blendColor = System.Drawing.Color.FromArgb(blendColor.A, (int)blendColor.R - (int)((blendColor.R - textColor.R) * (1 - (annotation.Opacity ?? 1))), (int)blendColor.G - (int)((blendColor.G - textColor.G) * (1 - (annotation.Opacity ?? 1))), (int)blendColor.B - (int)((blendColor.B - textColor.B) * (1 - (annotation.Opacity ?? 1))));

        var pen = new SelneNo.Pen(new SelneNo.Brushes.SolidBrush(SelneNo.Color.FromArgb(blendColor.A, blendColor.R, blendColor.G, blendColor.B)));

        // The width is fixed at one pixel, unlike underline, which keeps the pen's own width.
        pen.Width = 1;

        allPairs = PointGeometry.SortQuadPoints(allPairs);

        for (int i = 0; i < allPairs.Count; i = i + 4)

        {

            // The strike line joins the vertical midpoints of the quad's left and right edges.
            // Example: if points i and i+1 have Y values of 100 and 112, the line starts at Y 106
            // at point i's X.
            gr.DrawLine(pen, new SelneNo.PointF(allPairs[i].X, (allPairs[i].Y + allPairs[i + 1].Y) / 2), new SelneNo.PointF(allPairs[i + 2].X, (allPairs[i + 2].Y + allPairs[i + 3].Y) / 2));

        }

    }



    /// <summary>

    /// Draws an instance of area annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.AreaAnnotation annotation)

    {

        // Both the outline pen and the optional fill use the annotation opacity, which defaults to
        // 1 (alpha 255). The pen width defaults to 1.
        var pen = new SelneNo.Pen(GetBrushColor(annotation.PenColor, annotation.Opacity ?? 1d));

        pen.Width = annotation.PenWidth ?? 1;

        var box = new SelneNo.RectangleF(annotation.Box.X, annotation.Box.Y, annotation.Box.Width, annotation.Box.Height);

        var gr = new SelneNo.Graphics(image);

        // The fill is painted before the outline so the border stays on top of it. When there is
        // no background color the box stays hollow.
        if (annotation.BackgroundColor != null)

        {

            gr.FillRectangle(GetBrushColor(annotation.BackgroundColor, annotation.Opacity ?? 1d), box);

        }

        // The dash style is applied after the pen is built and before drawing. A null style leaves
        // the pen's current dash style as it is.
        SetDashStyle(pen, annotation.PenStyle);

        gr.DrawRectangle(pen, box);

    }



    /// <summary>

    /// Draws an instance of point annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.PointAnnotation annotation)

    {

        // Negative box coordinates are clamped to 0 so the marker anchor never lies left of or
        // above the image origin.
        var x = annotation.Box.X > 0 ? annotation.Box.X : 0;

        var y = annotation.Box.Y > 0 ? annotation.Box.Y : 0;

        var point = new SelneNo.PointF(x, y);

        var gr = new SelneNo.Graphics(image);

        // The marker graphic is read from a manifest resource embedded in the executing assembly.
        // Both the stream and the loaded image are disposed once drawing ends.
        using (var resourceFile = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GalnoRas.Annotation.Projects.Images.src.images_pointanno_cursor.png"))

        using (var resourceImage = ImageLoader9.Load(resourceFile))

        {

            // The marker image's top-left corner is placed 16 pixels left of and 21 pixels above
            // the anchor point.
            gr.DrawImage(resourceImage, point.X - 16, point.Y - 21);

        }

    }



    /// <summary>

    /// Draws an instance of resources redaction annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.ResourcesRedactionAnnotation annotation)

    {

        var rectangle = new SelneNo.RectangleF(annotation.Box.X, annotation.Box.Y, annotation.Box.Width, annotation.Box.Height);

        var gr = new SelneNo.Graphics(image);

        var path = new SelneNo.GraphicsPath();

        var figure = new SelneNo.Figure();

        figure.AddShape(new SelneNo.Shapes.RectangleShape(rectangle));

        path.AddFigure(figure);

        // A 2-pixel black outline and a black fill over the same rectangle leave the whole box
        // solid black.
        gr.DrawPath(new SelneNo.Pen(SelneNo.Color.Black, 2), path);

        gr.FillRectangle(new SelneNo.Brushes.SolidBrush(SelneNo.Color.Black), rectangle);

    }



    /// <summary>

    /// Draws an instance of polyline annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.PolylineAnnotation annotation)

    {

        // The SVG path string is reduced to its list of points, and those points are used as
        // Bezier control points rather than joined by straight segments.
        var points = GetPolylinePoints(annotation.SvgPath);

        var gr = new SelneNo.Graphics(image);

        var path = new SelneNo.GraphicsPath();

        var figure = new SelneNo.Figure();

        figure.AddShape(new SelneNo.Shapes.BezierShape(points.ToArray()));

        path.AddFigure(figure);

        // The pen color and opacity come from GetBrushColor, with opacity defaulting to 1. The pen
        // width defaults to 1.
        var pen = new SelneNo.Pen(GetBrushColor(annotation.PenColor, annotation.Opacity ?? 1d), annotation.PenWidth ?? 1);

        SetDashStyle(pen, annotation.PenStyle);

        gr.DrawPath(pen, path);

    }



    /// <summary>

    /// Draws an instance of ellipse annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.EllipseAnnotation annotation)

    {

        // Follows the same sequence as the area overload, with ellipse calls in place of rectangle
        // calls: an optional fill at the annotation opacity, then a dashed or solid outline.
        var pen = new SelneNo.Pen(GetBrushColor(annotation.PenColor, annotation.Opacity ?? 1d));

        pen.Width = annotation.PenWidth ?? 1;

        var box = new SelneNo.RectangleF(annotation.Box.X, annotation.Box.Y, annotation.Box.Width, annotation.Box.Height);

        var gr = new SelneNo.Graphics(image);

        if (annotation.BackgroundColor != null)

        {

            gr.FillEllipse(GetBrushColor(annotation.BackgroundColor, annotation.Opacity ?? 1d), box);

        }

        SetDashStyle(pen, annotation.PenStyle);

        gr.DrawEllipse(pen, box);

    }



    /// <summary>

    /// Draws an instance of image annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.ImageAnnotation annotation)

    {

        // A rotated annotation is placed by its rotated bounding box, because the rendered picture
        // already contains the rotation. An unrotated one uses its box directly.
        var box = annotation.Angle != null ? ImageAnnotationRenderer.GetRotatedBounds(annotation) : annotation.Box;

        using (var img = ImageLoader9.Load(ImageAnnotationRenderer.RenderAnnotationImage(annotation, Models.DocumentType.Images)))

        {

            var gr = new SelneNo.Graphics(image);

            // The rendered picture is drawn one pixel to the right of the box's X. Only the
            // top-left position is used, so the picture keeps its rendered size.
            gr.DrawImage(img, new SelneNo.PointF(box.X + 1, box.Y));

        }

    }



    /// <summary>

    /// Draws an instance of text field annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.TextFieldAnnotation annotation)

    {

        // The frame, background and opacity are drawn by converting the text field into an
        // AreaAnnotation that copies its shared fields, so the text below lands on top of that
        // frame.
        this.DrawAnnotation(image, new Models.AnnotationModels.AreaAnnotation() { Id = annotation.Id, Box = annotation.Box, Type = Options.AnnotationType.Area, PenWidth = annotation.PenWidth, PageNumber = annotation.PageNumber, PenColor = annotation.PenColor, Opacity = annotation.Opacity, BackgroundColor = annotation.BackgroundColor, Replies = annotation.Replies, User = annotation.User, PenStyle = annotation.PenStyle, CreatedOn = annotation.CreatedOn, Message = annotation.Message });

        var box = new SelneNo.RectangleF(annotation.Box.X, annotation.Box.Y, annotation.Box.Width, annotation.Box.Height);

        // The text falls back to Message when Text is null or empty, and to an empty string when
        // both are.
        var text = !string.IsNullOrEmpty(annotation.Text) ? annotation.Text : (!string.IsNullOrEmpty(annotation.Message) ? annotation.Message : string.Empty);

        var fontSize = (float)(annotation.FontSize ?? 12);

        var gr = new SelneNo.Graphics(image);

        SelneNo.Font font;

        try

        {

            // A font family that the constructor rejects (null or unknown) makes it throw. Any
            // exception falls back to Arial at the same size, which defaults to 12.
            font = new SelneNo.Font(annotation.FontFamily, fontSize);

        }

        catch (Exception)

        {

            font = new SelneNo.Font("Arial", fontSize);

        }

        var sf = new SelneNo.StringFormat();

        // With alignment None the StringFormat keeps its default alignment. Any other value is
        // translated through the AlignMatrix lookup.
        if (annotation.TextHorizontalAlignment != Models.HorizontalAlignment.None)

        {

            sf.Alignment = ShapeStyleMaps.AlignMatrix[(Models.HorizontalAlignment)annotation.TextHorizontalAlignment];

        }

        // The text is laid out inside the annotation box, using the font color at the annotation
        // opacity, which defaults to 1.
        gr.DrawString(text, font, GetBrushColor(annotation.FontColor, annotation.Opacity ?? 1), box, sf);

    }



    /// <summary>

    /// Draws an instance of watermark annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.WatermarkAnnotation annotation)

    {

        var point = new SelneNo.PointF();

        point.X = annotation.Box.X;

        point.Y = annotation.Box.Y;

        // Text falls back to Message, and then to an empty string, so the measuring and drawing
        // below never receive null.
        var text = !string.IsNullOrEmpty(annotation.Text) ? annotation.Text : annotation.Message;

        text = !string.IsNullOrEmpty(text) ? text : "";

        var gr = new SelneNo.Graphics(image);

        // The rotation is applied to this graphics object before any drawing, so the text is drawn
        // in the rotated coordinate space. A null angle means no rotation.
        gr.RotateTransform((float)annotation.Angle.GetValueOrDefault());

        var fontSize = (float)(annotation.FontSize ?? 12);

        SelneNo.Font font;

        try

        {

            font = new SelneNo.Font(annotation.FontFamily, fontSize);

        }

        catch (Exception)

        {

            font = new SelneNo.Font("Arial", fontSize);

        }

        // Trailing spaces are included in measurement and layout, so text ending in spaces keeps
        // its full width.
        var foo = new SelneNo.StringFormat();

        foo.Alignment = SelneNo.StringAlignment.Near;

        foo.FormatFlags = SelneNo.StringFormatFlags.MeasureTrailingSpaces;

        // Auto-scaling replaces the annotation's font size with the largest size, counting down in
        // steps of one, whose measured width fits the image width.
        if (annotation.AutoScale)

        {

            var diagonal = Math.Sqrt(Math.Pow(image.Width, 2) + Math.Pow(image.Height, 2));

            System.Drawing.FontFamily fontfamily;

            try

            {

                fontfamily = new System.Drawing.FontFamily(annotation.FontFamily);

            }

            catch (Exception)

            {

                fontfamily = new System.Drawing.FontFamily("Arial");

            }

            // The search starts at half the image diagonal. Example: an 800 by 600 image has a
            // diagonal of 1000, so measuring starts at size 500.
            fontSize = (float)(diagonal / 2);

            using (var g = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1, 1)))

            {

                var size = g.MeasureString(text, new System.Drawing.Font(fontfamily, fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel));

                // The size shrinks by 1 per pass until the measured width fits. After dropping
                // below 10 it stops regardless of fit, so the smallest possible result is 9.
                while (size.Width > image.Width)

                {

                    fontSize = fontSize - 1;

                    using (var font2 = new System.Drawing.Font(fontfamily, fontSize))

                    {

                        size = g.MeasureString(text, font2);

                    }

                    if (fontSize < 10)

                    {

                        break;

                    }

                }

            }

            try

            {

                // The drawing font is rebuilt at the searched size, again falling back to Arial if
                // the family is rejected.
                font = new SelneNo.Font(annotation.FontFamily, fontSize);

            }

            catch (Exception)

            {

                font = new SelneNo.Font("Arial", fontSize);

            }

        }



        // GetAlignedPoint can overwrite the box's X and Y when an alignment is set. It measures
        // the text at the annotation's font size, not at the auto-scaled size.
        point = GetAlignedPoint(point, annotation, image, text);

        // Watermark opacity defaults to 0.5 rather than the 1 used by most shapes.
        gr.DrawString(text, font, GetBrushColor(annotation.FontColor, annotation.Opacity ?? 0.5), point.X, point.Y, foo);

    }



    /// <summary>

    /// Draws an instance of distance annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.DistanceAnnotation annotation)

    {

        // A null pen color falls back to the shared default color. Otherwise GetColor is used,
        // which forces full alpha; pen opacity is applied separately below.
        var color = annotation.PenColor != null ? GetColor(annotation.PenColor) : ShapeStyleMaps.DefaultColor;

        var rectangle = new SelneNo.RectangleF(annotation.Box.X, annotation.Box.Y, annotation.Box.Width, annotation.Box.Height);

        // Box Width and Height act as the signed offset from start to end point, so the box may
        // have negative sizes. The normal is the unit direction rotated by 90 degrees and is used
        // for the tick marks at both ends.
        var normal = GetNormal(GetVector(rectangle.Width, rectangle.Height));

        var fontSize = 12f;

        var font = new System.Drawing.Font("Microsoft Sans Serif", fontSize);

        // The angles depend on the sign of the width so both arrowheads point outward. Example:
        // Width 100 and Height 0 give perpAngle 0. The end heads then sit at offsets 10·(cos 150°,
        // sin ±150°) ≈ (-8.66, ±5) from the end, and the start heads at (8.66, ±5) from the start.
        var firstAngle = rectangle.Width > 0 ? 150 : 30;

        var secondAngle = rectangle.Width > 0 ? 30 : 150;

        // The first point is the segment's end (Right, Bottom). The second is its start (X, Y).
        var firstPerpPoint = new SelneNo.PointF(rectangle.Right, rectangle.Bottom);

        var secondPerpPoint = new SelneNo.PointF(rectangle.X, rectangle.Y);

        // This is atan(Height / Width) in degrees, the direction of the segment modulo 180°. A
        // zero width makes it ±90°, and a zero-size box gives NaN.
        var perpAngle = (float)(Math.Atan((rectangle.Y - firstPerpPoint.Y) / (rectangle.X - firstPerpPoint.X)) * 180 / Math.PI);

        var firstStartAngle = (firstAngle + perpAngle) * Math.PI / 180.0;

        var firstLastAngle = (-firstAngle + perpAngle) * Math.PI / 180.0;

        var secondStartAngle = (secondAngle + perpAngle) * Math.PI / 180.0;

        var secondLastAngle = (-secondAngle + perpAngle) * Math.PI / 180.0;

        var firstStartPoint = new SelneNo.PointF(firstPerpPoint.X + 10f * (float)Math.Cos(firstStartAngle), firstPerpPoint.Y + 10f * (float)Math.Sin(firstStartAngle));

        var firstLastPoint = new SelneNo.PointF(firstPerpPoint.X + 10f * (float)Math.Cos(firstLastAngle), firstPerpPoint.Y + 10f * (float)Math.Sin(firstLastAngle));

        // Each end tick extends 20 pixels along the normal and 10 pixels against it, so it crosses
        // the segment off-center.
        var firstCapStartPoint = new SelneNo.PointF(firstPerpPoint.X + 20f * normal.X, firstPerpPoint.Y + 20f * normal.Y);

        var firstCapLastPoint = new SelneNo.PointF(firstPerpPoint.X - 10f * normal.X, firstPerpPoint.Y - 10f * normal.Y);

        var secondStartPoint = new SelneNo.PointF(secondPerpPoint.X + 10f * (float)Math.Cos(secondStartAngle), secondPerpPoint.Y + 10f * (float)Math.Sin(secondStartAngle));

        var secondLastPoint = new SelneNo.PointF(secondPerpPoint.X + 10f * (float)Math.Cos(secondLastAngle), secondPerpPoint.Y + 10f * (float)Math.Sin(secondLastAngle));

        var secondCapStartPoint = new SelneNo.PointF(secondPerpPoint.X + 20f * normal.X, secondPerpPoint.Y + 20f * normal.Y);

        var secondCapLastPoint = new SelneNo.PointF(secondPerpPoint.X - 10f * normal.X, secondPerpPoint.Y - 10f * normal.Y);

        var gr = new SelneNo.Graphics(image);

        var pen = new SelneNo.Pen(new SelneNo.Brushes.SolidBrush(color));

        // A null opacity gives the pen 0.5. The dash style is set before any line here, so the
        // arrowheads, ticks and main segment share it.
        pen.Opacity = (float)(!annotation.Opacity.HasValue ? 0.5 : Convert.ToSingle(annotation.Opacity.Value));

        SetDashStyle(pen, annotation.PenStyle);

        gr.DrawLine(pen, firstStartPoint, firstPerpPoint);

        gr.DrawLine(pen, firstLastPoint, firstPerpPoint);

        gr.DrawLine(pen, secondStartPoint, secondPerpPoint);

        gr.DrawLine(pen, secondLastPoint, secondPerpPoint);

        gr.DrawLine(pen, firstCapStartPoint, firstPerpPoint);

        gr.DrawLine(pen, firstCapLastPoint, firstPerpPoint);

        gr.DrawLine(pen, secondCapStartPoint, secondPerpPoint);

        gr.DrawLine(pen, secondCapLastPoint, secondPerpPoint);

        gr.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);

        // The label shows the Euclidean length rounded to a whole pixel. Example: a box 30 wide
        // and 40 high gives sqrt(900 + 1600) = 50, shown as "50 px".
        var segmentLength = Math.Round(Math.Sqrt(Math.Pow(annotation.Box.X - (annotation.Box.X + annotation.Box.Width), 2) + Math.Pow(annotation.Box.Y - (annotation.Box.Y + annotation.Box.Height), 2)));

        var labelBoxSize = MeasureString($"{segmentLength} px", font);

        // The label is first drawn as black text on a separate white tile sized to the truncated
        // text measurement. The tile is then mapped onto the image so it can lie along the
        // segment.
        var labelTile = ImageLoader9.Create((int)Math.Round(labelBoxSize.Width), (int)Math.Round(labelBoxSize.Height));

        labelTile.BackgroundColor = SelneNo.Color.White;

        var labelTileGr = new SelneNo.Graphics(labelTile);

        labelTileGr.DrawString($"{segmentLength} px", new SelneNo.Font(font.Name, fontSize), new SelneNo.Brushes.SolidBrush(SelneNo.Color.Black), 0, 0);

        // GetLabelPoints returns three destination corners, so the tile is placed rotated to
        // follow the segment.
        var labelPoints = GetLabelPoints(firstPerpPoint, secondPerpPoint, rectangle.Width, rectangle.Height, labelBoxSize);

        gr.DrawImage(labelTile, labelPoints.ToArray());

    }



    /// <summary>

    /// Draws an instance of arrow annotation

    /// </summary>

    /// <param name="image">An image of type SelneNo.Image.</param>

    /// <param name="annotation">Image will be drawed on it</param>

    private void DrawAnnotation(SelneNo.Image image, Models.AnnotationModels.ArrowAnnotation annotation)

    {

        // Draws a single arrowhead at the end point (Right, Bottom) plus the shaft. The head
        // geometry matches the distance overload's end head, with 150° when the width is positive
        // and 30° otherwise.
        var color = annotation.PenColor != null ? GetColor(annotation.PenColor) : ShapeStyleMaps.DefaultColor;

        var rectangle = new SelneNo.RectangleF(annotation.Box.X, annotation.Box.Y, annotation.Box.Width, annotation.Box.Height);

        var angel = 30;

        if (rectangle.Width > 0)

        {

            angel = 150;

        }

        var firstPerpPoint = new SelneNo.PointF(rectangle.Right, rectangle.Bottom);

        var perpAngle = (float)(Math.Atan((rectangle.Y - firstPerpPoint.Y) / (rectangle.X - firstPerpPoint.X)) * 180 / Math.PI);

        var firstStartAngle = (angel + perpAngle) * Math.PI / 180.0;

        var firstLastAngle = (-angel + perpAngle) * Math.PI / 180.0;

        var firstStartPoint = new SelneNo.PointF(firstPerpPoint.X + 10f * (float)Math.Cos(firstStartAngle), firstPerpPoint.Y + 10f * (float)Math.Sin(firstStartAngle));

        var firstLastPoint = new SelneNo.PointF(firstPerpPoint.X + 10f * (float)Math.Cos(firstLastAngle), firstPerpPoint.Y + 10f * (float)Math.Sin(firstLastAngle));

        var gr = new SelneNo.Graphics(image);

        var pen = new SelneNo.Pen(new SelneNo.Brushes.SolidBrush(color));

        // A null opacity gives the pen 0.5.
        pen.Opacity = (float)(!annotation.Opacity.HasValue ? 0.5 : Convert.ToSingle(annotation.Opacity.Value));

        gr.DrawLine(pen, firstStartPoint, firstPerpPoint);

        gr.DrawLine(pen, firstLastPoint, firstPerpPoint);

        // The dash style is set only after both head strokes are drawn, so the head is always
        // solid and only the shaft takes the dash style.
        SetDashStyle(pen, annotation.PenStyle);

        gr.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);

    }



    /// <summary>

    /// Gets color from color code

    /// </summary>

    /// <param name="colorCode">Hex code of color</param>

    /// <returns>Color object</returns>

    private SelneNo.Color GetColor(int? colorCode)

    {

        // A null code and any parse failure both give blue.
        if (colorCode == null)

        {

            return SelneNo.Color.Blue;

        }

        var color = SelneNo.Color.Blue;

        try

        {

            // The code is written as at least six uppercase hex digits after a '#'. Example:
            // 16711680 becomes "#FF0000". The alpha is then forced to 255.
            color = SelneNo.ColorTranslator.FromHtml("#" + colorCode.Value.ToString("X6"));

            return SelneNo.Color.FromArgb(255, color.R, color.G, color.B);

        }

        catch (Exception)

        {

            var defaultColor = SelneNo.Color.Blue;

            return defaultColor;

        }

    }



    /// <summary>

    /// Gets list of points for Polyline from SVG path string

    /// </summary>

    /// <param name="path">SVG path string</param>

    /// <returns>List of points for Polyline</returns>

    private List<SelneNo.PointF> GetPolylinePoints(string path)

    {

        // Copies each parsed point into a SelneNo.PointF, keeping order. A path with no points
        // gives an empty list.
        var resultPoints = new List<SelneNo.PointF>();

        var pathPoints = SvgPathParser.ParsePoints(path);

        foreach (var item in pathPoints)

        {

            resultPoints.Add(new SelneNo.PointF(item.X, item.Y));

        }

        return resultPoints;

    }



    /// <summary>

    /// Gets brush with opacity

    /// </summary>

    /// <param name="color">Brush color</param>

    /// <param name="opacity">Opacity</param>

    /// <returns>SolidBrush object</returns>

    private SelneNo.Brushes.SolidBrush GetBrushColor(int? color, double opacity)

    {

        // Opacity is scaled to a 0–255 alpha and truncated. Example: 0.5 gives 127.5, which
        // becomes 127.
        var opacityComponent = 255d * opacity;

        // The given color, or the default color when it is null, is rebuilt with this alpha.
        return new SelneNo.Brushes.SolidBrush(color != null ? SelneNo.Color.FromArgb((int)opacityComponent, SelneNo.Color.FromArgb((int)color)) : SelneNo.Color.FromArgb((int)opacityComponent, ShapeStyleMaps.DefaultColor));

    }



    /// <summary>

    /// Gets vector object base on width and height of rectangle

    /// </summary>

    /// <param name="width">Width of triangle</param>

    /// <param name="height">Height of triangle</param>

    /// <returns>PointF object</returns>

    private SelneNo.PointF GetVector(float width, float height)

    {

        // Returns the unit vector along (width, height). Example: (3, 4) has length 5, giving
        // (0.6, 0.8). A zero vector divides 0 by 0 in float and gives NaN components.
        var sx = width;

        var sy = height;

        var hyp = (float)Math.Sqrt(sx * sx + sy * sy);

        var vx = sx / hyp;

        var vy = sy / hyp;

        var v = new SelneNo.PointF(vx, vy);

        return v;

    }



    /// <summary>

    /// Gets normal for vector

    /// </summary>

    /// <param name="v">Vertor</param>

    /// <returns>Normal vector</returns>

    private SelneNo.PointF GetNormal(SelneNo.PointF v)

    {

        // Rotates the vector by 90 degrees. Example: (0.6, 0.8) becomes (-0.8, 0.6), which keeps
        // the same length.
        var normal = new SelneNo.PointF(-v.Y, v.X);

        return normal;

    }



    /// <summary>

    /// Draw an instance of rectangles list annotation

    /// </summary>

    /// <param name="image">Image of SelneNo.Image type, that describe document, which will be drawed.</param>

    /// <param name="drawingParams">Parameters of drawing</param>

    private void DrawAnnotationInternal(SelneNo.Image image, AnnotationStyle3 drawingParams)

    {

        // Serves both highlight and text redaction: each group of four sorted points becomes one
        // rectangle that is outlined and then filled.
        var allPairs = drawingParams.GetPoints();

        var gr = new SelneNo.Graphics(image);

        var pen = new SelneNo.Pen(new SelneNo.Brushes.SolidBrush(drawingParams.GetColor()));

        var bgBrush = new SelneNo.Brushes.SolidBrush(drawingParams.GetColor());

        // The outline pen uses the style's opacity, or 0.5 when none was set. The fill brush
        // instead takes its opacity from the style's width value.
        pen.Opacity = drawingParams.GetOpacity().HasValue ? Convert.ToSingle(drawingParams.GetOpacity().Value) : 0.5f;

        bgBrush.Opacity = drawingParams.GetWidth();

        allPairs = PointGeometry.SortQuadPoints(allPairs);

        for (int i = 0; i < allPairs.Count; i = i + 4)

        {

            var roundedRectangle = new SelneNo.RectangleF();

            // Point i is taken as the top-left corner. Point i+2 gives the right edge and point
            // i+1 the bottom edge. Example: i at (10, 20), i+1 at (10, 32) and i+2 at (90, 20)
            // give an 80 by 12 rectangle.
            roundedRectangle.X = allPairs[i].X;

            roundedRectangle.Y = allPairs[i].Y;

            roundedRectangle.Width = allPairs[i + 2].X - allPairs[i].X;

            roundedRectangle.Height = allPairs[i + 1].Y - allPairs[i].Y;

            var path = new SelneNo.GraphicsPath();

            var figure = new SelneNo.Figure();

            figure.AddShape(new SelneNo.Shapes.RectangleShape(roundedRectangle));

            path.AddFigure(figure);

            // The outline is drawn before the fill, so the fill covers the inner half of the
            // stroke.
            gr.DrawPath(pen, path);

            gr.FillRectangle(bgBrush, roundedRectangle);

        }

    }



    /// <summary>

    /// Measure string

    /// </summary>

    /// <param name="s">String</param>

    /// <param name="font">Font</param>

    /// <returns>SizeF object</returns>

    private System.Drawing.SizeF MeasureString(string s, System.Drawing.Font font)

    {

        // The bitmap only provides a drawing surface to measure on. Nothing is drawn onto it, and
        // it is disposed when measuring ends.
        using (var bitmap = new System.Drawing.Bitmap(960, 540))

        using (var g = System.Drawing.Graphics.FromImage(bitmap))

        {

            var size = g.MeasureString(s, font);

            // Width and height are truncated to whole pixels. Example: a measured 57.8 by 18.4
            // becomes 57 by 18. The label tile is created from these values.
            var width = (int)size.Width;

            size = g.MeasureString(s, font);

            var height = (int)size.Height;

            return new System.Drawing.SizeF(width, height);

        }

    }



    /// <summary>

    /// Gets points where label will be drawn

    /// </summary>

    /// <param name="firstPoint">End point of the measured segment</param>

    /// <param name="secondPoint">Start point of the measured segment</param>

    /// <param name="cursorWidth">Cursor width</param>

    /// <param name="cursorHeight">Cursor height</param>

    /// <param name="labelSize">Label size</param>

    /// <returns>Points list</returns>

    private List<SelneNo.PointF> GetLabelPoints(SelneNo.PointF firstPoint, SelneNo.PointF secondPoint, float cursorWidth, float cursorHeight, System.Drawing.SizeF labelSize)

    {

        var result = new List<SelneNo.PointF>();

        // firstPoint is the segment end (X + Width, Y + Height). Subtracting half of Width and
        // Height gives the segment midpoint, which centers the label.
        var cursorPoint = new SelneNo.PointF(firstPoint.X - cursorWidth / 2, firstPoint.Y - cursorHeight / 2);

        var vector = GetVector(firstPoint.X - secondPoint.X, firstPoint.Y - secondPoint.Y);

        var normal = GetNormal(vector);

        // Both corners lie half the label width along the segment on either side of the midpoint,
        // shifted one label height against the normal. Example: a horizontal segment has vector
        // (1, 0) and normal (0, 1). A 40 by 16 label at midpoint (50, 0) then gets corners (30,
        // -16) and (70, -16).
        var bottomLeft1 = new SelneNo.PointF((float)(cursorPoint.X - vector.X * labelSize.Width / 2 - normal.X * labelSize.Height), (float)(cursorPoint.Y - vector.Y * labelSize.Width / 2 - normal.Y * labelSize.Height));

        var bottomRight1 = new SelneNo.PointF((float)(cursorPoint.X + vector.X * labelSize.Width / 2 - normal.X * labelSize.Height), (float)(cursorPoint.Y + vector.Y * labelSize.Width / 2 - normal.Y * labelSize.Height));

        result.Add(new SelneNo.PointF(bottomLeft1.X, bottomLeft1.Y));

        result.Add(new SelneNo.PointF(bottomRight1.X, bottomRight1.Y));

        // The third corner is the unshifted left end at the midpoint, (30, 0) in the example. The
        // label's lower edge therefore rests on the line, on the side opposite the normal.
        result.Add(new SelneNo.PointF((float)(cursorPoint.X - vector.X * labelSize.Width / 2), (float)(cursorPoint.Y - vector.Y * labelSize.Width / 2)));

        return result;

    }



    /// <summary>

    /// Sets dash style for pen

    /// </summary>

    /// <param name="pen">Pen object</param>

    /// <param name="borderStyle">Border style</param>

    private void SetDashStyle(SelneNo.Pen pen, Models.PenStyle? borderStyle) 

    {

        // A null style leaves the pen unchanged. Otherwise the style is looked up in DashStyleMap.
        if (borderStyle != null)

        {

            pen.DashStyle = ShapeStyleMaps.DashStyleMap[(Models.PenStyle)borderStyle];

        }

    }



    /// <summary>

    /// Gets point aligned by horizontal and vertical values

    /// </summary>

    /// <param name="box">Bouding box</param>

    /// <param name="annotation">Watermark annotation instance</param>

    /// <param name="image">Image object</param>

    /// <param name="text">Watermark text, or its message when the text is empty</param>

    /// <returns>Aligned point</returns>

    private SelneNo.PointF GetAlignedPoint(SelneNo.PointF box, Models.AnnotationModels.WatermarkAnnotation annotation, SelneNo.Image image, string text)

    {

        // The text is measured in pixels at the annotation font size, defaulting to 12, with an
        // Arial fallback for unknown families. Each axis is then overridden only when its
        // alignment is not None, and otherwise keeps the box coordinate.
        System.Drawing.FontFamily fontFamily;

        try

        {

            fontFamily = new System.Drawing.FontFamily(annotation.FontFamily);

        }

        catch (Exception)

        {

            fontFamily = new System.Drawing.FontFamily("Arial");

        }

        System.Drawing.SizeF finalSize;

        using (var bitmap = new System.Drawing.Bitmap(1, 1))

        using (var g = System.Drawing.Graphics.FromImage(bitmap))

        using (var font = new System.Drawing.Font(fontFamily, (float)(annotation.FontSize ?? 12), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel))

        {

            finalSize = g.MeasureString(text, font);

        }

        if (annotation.HorizontalAlignment != Models.HorizontalAlignment.None)

        {

            switch (annotation.HorizontalAlignment)

            {

                case GalnoRas.Annotation.Models.HorizontalAlignment.Left:

                    box.X = 0;

                    break;

                case GalnoRas.Annotation.Models.HorizontalAlignment.Center:

                    // The measured width is scaled by 1.28 plus text length / 4500 before
                    // centering. Example: a 1000-wide image with a 200-wide, 45-character text
                    // gives factor 1.29, a scaled width of 258, and X = (1000 - 258) / 2 = 371.
                    box.X = ((image.Width - (finalSize.Width * (1.28f + (text.Length / 4500.0f)))) / 2);

                    break;

                case GalnoRas.Annotation.Models.HorizontalAlignment.Right:

                    // Right alignment uses the same scaled width, so the text's right edge ends at
                    // the image width. The result can be negative when the scaled text is wider
                    // than the image.
                    box.X = (image.Width - (finalSize.Width * (1.28f + (text.Length / 4500.0f))));

                    break;

            }

        }

        if (annotation.VerticalAlignment != Models.VerticalAlignment.None)

        {

            switch (annotation.VerticalAlignment)

            {

                case GalnoRas.Annotation.Models.VerticalAlignment.Top:

                    box.Y = 0;

                    break;

                case GalnoRas.Annotation.Models.VerticalAlignment.Center:

                    // Vertical placement also reserves 5 pixels. Example: a 600-high image with
                    // 40-high text gives Y = (600 - 40 - 5) / 2 = 277.5.
                    box.Y = ((image.Height - finalSize.Height - 5) / 2);

                    break;

                case GalnoRas.Annotation.Models.VerticalAlignment.Bottom:

                    // The bottom alignment leaves the same 5-pixel margin below the measured text
                    // height.
                    box.Y = (image.Height - finalSize.Height - 5);

                    break;

            }

        }

        return box;

    }

}
