/*
 * Writes annotation models into an Aspose.Diagram document, either by adding new shapes to its
 * pages or by changing shapes that already exist. Process splits the annotation list into two
 * groups. Text-effect annotations go first to ApplyPrimary, which needs a Stream in args and
 * stores per-shape default states through DiagramVersionStore. Markup annotations then go to
 * ApplySecondary, which switches on AnnotationType and calls one AddAnnotation overload per kind.
 * Most overloads follow the same path: ensure the type's master exists, convert the pixel box to
 * page units, add and name the shape, attach comments, and apply colours, line pattern and
 * protection through DiagramAnnotationConverter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using Aspose.Diagram;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Options;
using GalnoRas.Annotation.Projects.Diagram.Models;
using Char = Aspose.Diagram.Char;
using Font = System.Drawing.Font;
using Page = Aspose.Diagram.Page;
using Point = GalnoRas.Annotation.Models.Point;
using Rectangle = GalnoRas.Annotation.Models.Rectangle;
using Shape = Aspose.Diagram.Shape;

/// <summary>
/// Adds annotations to Diagram documents
/// </summary>
internal sealed class DiagramAnnotationWriter : AnnotationProcessor<Diagram>
{
    /// <summary>
    /// Every shape this class creates gets this Name. Link annotations create no shape; they change
    /// existing shapes and do not rename them.
    /// </summary>
    private const string AnnotationShapeName = "GalnoRas.Annotation";
    /// <summary>
    /// Multiplier from annotation pixel units to diagram page units. For example, 960 px * 0.010417
    /// gives about 10.0.
    /// </summary>
    private const float PixelsToInch = 0.010417f;

    private readonly CultureInfo culture;
    private readonly ICultureFormatter cultureFormatter;

    public DiagramAnnotationWriter(CultureInfo culture, ICultureFormatter cultureFormatter)
    {
        this.culture = culture;
        this.cultureFormatter = cultureFormatter;
    }

    internal override void Process(Diagram diagram, List<AnnotationBase> annotations, params object[] args)
    {
        // Text-effect annotations are handled first and receive the caller's args. ApplyPrimary
        // throws when args is empty, so Process must always be called with at least one argument.
        ApplyPrimary(diagram, AnnotationFilters.WhereTextEffect(annotations), args);
        // Markup annotations get an empty args array, because none of the markup overloads reads
        // args.
        ApplySecondary(diagram, AnnotationFilters.WhereMarkup(annotations), Array.Empty<object>());
    }

    /// <summary>
    /// Adding all annotations but text effect annotations
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotations">Markup annotations</param>
    /// <param name="args">The args.</param>
    protected override void ApplySecondary(Diagram diagram, List<AnnotationBase> annotations, params object[] args)
    {
        foreach (var annotation in annotations)
        {
            // Types with no case here are skipped silently. Each case casts with "as", so the
            // overload chosen depends on Type, not on the runtime class.
            switch (annotation.Type)
            {
                case AnnotationType.Area:
                    {
                        AddAnnotation(diagram, annotation as AreaAnnotation);
                        break;
                    }
                case AnnotationType.Arrow:
                    {
                        AddAnnotation(diagram, annotation as ArrowAnnotation);
                        break;
                    }
                case AnnotationType.Distance:
                    {
                        AddAnnotation(diagram, annotation as DistanceAnnotation);
                        break;
                    }
                case AnnotationType.Ellipse:
                    {
                        AddAnnotation(diagram, annotation as EllipseAnnotation);
                        break;
                    }
                case AnnotationType.Image:
                    {
                        AddAnnotation(diagram, annotation as ImageAnnotation);
                        break;
                    }
                case AnnotationType.Point:
                    {
                        AddAnnotation(diagram, annotation as PointAnnotation);
                        break;
                    }
                case AnnotationType.Polyline:
                    {
                        AddAnnotation(diagram, annotation as PolylineAnnotation);
                        break;
                    }
                case AnnotationType.TextField:
                    {
                        // A plain text field is drawn without rotation and with zero angle and
                        // border offset. That way it takes the branch that attaches comments and
                        // keeps its border.
                        AddAnnotation(diagram, annotation as TextFieldAnnotation, false, 0d, 0d);
                        break;
                    }
                case AnnotationType.ResourcesRedaction:
                    {
                        AddAnnotation(diagram, annotation as ResourcesRedactionAnnotation);
                        break;
                    }
                case AnnotationType.Watermark:
                    {
                        AddAnnotation(diagram, annotation as WatermarkAnnotation);
                        break;
                    }
                case AnnotationType.Link:
                    {
                        AddAnnotation(diagram, annotation as LinkAnnotation);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Adding text effect annotations
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotations">Text effect annotations</param>
    /// <param name="args">The args.</param>
    protected override void ApplyPrimary(Diagram diagram, List<AnnotationBase> annotations, params object[] args)
    {
        // States are built only when args[0] is a Stream. If args[0] is not a Stream, the method
        // returns without saving anything.
        var states = new List<ShapeDefaultState>();
        if (args.Length != 0)
        {
            var stream = args[0] as Stream;
            if (stream == null)
                return;

            // Sorts the annotations and loads their default shape states, using the stream as the
            // target to save to.
            states = CreateShapeDefaultStates(diagram, annotations, stream);
            // The states are stored against this diagram under the "DefaultState" key, so later
            // processing can read back the shapes' original look.
            DiagramVersionStore.Instance().SaveList<ShapeDefaultState>(diagram, states, "DefaultState");
            return;
        }
        // Reached only when no args were passed at all. A non-Stream first argument returns
        // quietly above instead of throwing.
        throw new Exception("Unable to load add text annotations. Params are empty.");
    }

    /// <summary>
    /// Adding simple text field annotation to document on different pages
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotation">Text field annotation</param>
    /// <param name="rotate">Rotation</param>
    /// <param name="angle">Angle</param>
    /// <param name="borderOffset">Border offset</param>
    private void AddAnnotation(Diagram diagram, TextFieldAnnotation annotation, bool rotate, double angle, double borderOffset)
    {
        // A null PageNumber falls back to the first page (index 0).
        var pageNumber = annotation.PageNumber ?? 0;
        var page = diagram.Pages[pageNumber];
        var type = AnnotationMappings.AnnotationTypeShapeNames[annotation.Type];
        // The shape master named for this annotation type is added once per diagram. Later
        // annotations of the same type reuse it.
        if (diagram.Masters.GetMasterByName(type) == null)
            DiagramAnnotationConverter.AddMasterFromName(diagram, type);

        // Converts the pixel box into page units against this page's height, so the vertical
        // position depends on which page is used.
        var rec = DiagramAnnotationConverter.ConvertRectangleToPoints(annotation.Box, page.PageSheet.PageProps.PageHeight.Value);
        // Adds the shape with the converted box through the diagram and keeps the returned id,
        // which the next line uses to fetch the new shape from the page.
        var id = diagram.AddShape(rec.X, rec.Y, rec.Width, rec.Height, type, pageNumber);

        var shape = page.Shapes.GetShape(id);
        shape.Name = AnnotationShapeName;

        // Rotated text is only used as the length label of a distance annotation. That annotation
        // already carries the comments, so the label skips them to avoid adding them twice.
        if (!rotate)
            DiagramAnnotationConverter.AddAnnotationComments(shape, page, annotation);

        shape.Type = TypeValue.Shape;
        shape.Text.Value.Add(new Txt(annotation.Text));

        var txtAlign = new Para();
        txtAlign.IX = 0;
        // An Undefined horizontal alignment falls back to left alignment. Any other value is
        // looked up in AnnotationMappings.
        if (annotation.TextHorizontalAlignment != HorizontalTextAlignment.Undefined)
            txtAlign.HorzAlign.Value = AnnotationMappings.HorizontalAlignmentValues[annotation.TextHorizontalAlignment];
        else
            txtAlign.HorzAlign.Value = HorzAlignValue.LeftAlign;
        shape.TextBlock.VerticalAlign.Value = VerticalAlignValue.Top;
        shape.Paras.Add(txtAlign);

        // Uses the style sheet at fixed index 3, so the diagram must have at least four style
        // sheets.
        shape.TextStyle = diagram.StyleSheets[3];

        DiagramAnnotationConverter.ApplyLinePattern(shape, annotation.PenStyle);
        // Collects the nullable style values in a fixed sequence (background, opacity, pen colour,
        // pen width) and hands them to ApplyShapeColors together. Area and ellipse annotations use
        // the same sequence.
        var colors = new NullableValues();
        colors.SetByteValue(annotation.BackgroundColor);
        colors.SetByteValue(annotation.Opacity);
        colors.SetOffsetValue(annotation.PenColor);
        colors.SetByteValue(annotation.PenWidth);
        DiagramAnnotationConverter.ApplyShapeColors(shape, colors);

        // Rotated labels are centred in both directions, turned to the given angle and drawn
        // without a border line.
        if (rotate)
        {
            shape.SetAngle(angle);
            shape.TextBlock.VerticalAlign.Value = VerticalAlignValue.Middle;
            shape.Paras[0].HorzAlign.Value = HorzAlignValue.Center;
            // The top margin grows more negative as the border gets wider. For example,
            // borderOffset 7 gives -0.5 - 0.1 = -0.6.
            var x = -0.5 - (borderOffset / 70);
            shape.TextBlock.TopMargin.Value = x;
            shape.Line.LinePattern.Value = 0;               // remove border
        }

        // Character formatting is added only when the shape has none yet, so formatting that
        // already exists is kept.
        if (shape.Chars.Count == 0)
        {
            var charAlign = new Char();
            charAlign.IX = 0;
            if(annotation.FontColor != null)
                charAlign.Color.Value = DiagramAnnotationConverter.ToHexColor(annotation.FontColor.Value);
            // A null FontSize defaults to 12, which this factor scales to about 0.1667.
            charAlign.Size.Value = (annotation.FontSize ?? 12) * 0.013888999819755554;
            // A null or empty font family falls back to Arial.
            charAlign.FontName.Value = string.IsNullOrEmpty(annotation.FontFamily) ? "Arial" : annotation.FontFamily;
            shape.Chars.Add(charAlign);
        }
    }

    /// <summary>
    /// Adding arrow annotation to document
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotation">Arrow annotation</param>
    private void AddAnnotation(Diagram diagram, ArrowAnnotation annotation)
    {
        // GetValueOrDefault maps a null page number to 0, the same as "?? 0" elsewhere.
        var pageNumber = annotation.PageNumber.GetValueOrDefault();
        var page = diagram.Pages[pageNumber];
        var type = AnnotationMappings.AnnotationTypeShapeNames[annotation.Type];
        if (diagram.Masters.GetMasterByName(type) == null)
            DiagramAnnotationConverter.AddMasterFromName(diagram, type);

        // The arrow runs from the box's top-left corner to its opposite corner. The Y values go
        // through ConvertYFromTop, and the end point subtracts Height because the converted Y axis
        // points the other way.
        var points = new List<Point>();
        points.Add(new Point(annotation.Box.X, DiagramAnnotationConverter.ConvertYFromTop(page, annotation.Box.Y)));
        points.Add(new Point(annotation.Box.X + annotation.Box.Width, DiagramAnnotationConverter.ConvertYFromTop(page, annotation.Box.Y) - annotation.Box.Height));
        // The arrow starts as an empty Shape built from the master. Its size and position are set
        // below.
        var id = diagram.AddShape(new Shape(), type, pageNumber);
        var shape = diagram.Pages[pageNumber].Shapes.GetShape(id);

        // The rotation angle comes from the line between the two points.
        var angle = DiagramAnnotationConverter.ComputeAngle(points);
        shape.SetAngle(angle);

        var dx = points[0].X - points[1].X;
        var dy = points[0].Y - points[1].Y;
        // Sets the width to the straight-line length between the points. For example, a box 300
        // wide and 400 high gives a length of 500 px, which is about 5.21 after scaling.
        shape.SetWidth(Math.Sqrt(dx * dx + dy * dy) * PixelsToInch);
        // The pin goes to the midpoint of the two points, so the rotated shape is centred on the
        // line.
        shape.MoveTo((points[0].X + points[1].X) / 2.0f * PixelsToInch, (points[0].Y + points[1].Y) / 2.0f * PixelsToInch);

        var colors = new NullableValues();
        colors.SetByteValue(annotation.Opacity);
        colors.SetOffsetValue(annotation.PenColor);
        colors.SetByteValue(annotation.PenWidth);
        DiagramAnnotationConverter.ApplyShapeColors(shape, colors);

        DiagramAnnotationConverter.AddAnnotationComments(shape, page, annotation);

        // Writes the begin and end points explicitly, so the one-dimensional shape ends exactly on
        // the two scaled points.
        shape.XForm1D.BeginX.Value = points[0].X * PixelsToInch;
        shape.XForm1D.EndX.Value = points[1].X * PixelsToInch;
        shape.XForm1D.BeginY.Value = points[0].Y * PixelsToInch;
        shape.XForm1D.EndY.Value = points[1].Y * PixelsToInch;
        // Protection is applied before the line pattern and name, using the arrow-specific
        // settings.
        DiagramAnnotationConverter.ApplyShapeProtection(shape, AnnotationType.Arrow);
        shape.Name = AnnotationShapeName;
        DiagramAnnotationConverter.ApplyLinePattern(shape, annotation.PenStyle);
    }

    /// <summary>
    /// Adding link annotation to document
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotation">Link annotation</param>
    private void AddAnnotation(Diagram diagram, LinkAnnotation annotation)
    {
        // Each rectangle built from the link's quad points is added to this list, and the list
        // keeps growing as the loop moves through the shapes.
        var others = new List<System.Drawing.RectangleF>();

        var page = diagram.Pages[annotation.PageNumber.GetValueOrDefault()];
        var points = (annotation as IPoints)?.Points;
        // Reorders the points so that each group of four describes one quad in the order the index
        // arithmetic below expects. The point count must be a multiple of four, or reading
        // points[i + 2] goes out of range.
        points = PointGeometry.SortQuadPoints(points);

        // One Hyperlink object is created and the same object is added to every shape that
        // matches.
        var obj = new Hyperlink();
        obj.Name = "MyHyperLink";
        obj.Address.Value = annotation.Url;

        // Loops through shape ids 1 to Count and looks each one up with GetShape.
        for (var shapeNumber = 1; shapeNumber <= page.Shapes.Count; shapeNumber++)
        {
            // Builds a rectangle from each quad. The X and Y come from point i, the width from
            // point i+2's X, and the height from point i+1's Y.
            for (var i = 0; i < points.Count; i += 4)
            {
                var point = points[i];
                var x1 = point.X * PixelsToInch;
                var y1 = point.Y * PixelsToInch;

                point = points[i + 2];
                var x2 = point.X * PixelsToInch;

                point = points[i];
                // Width is measured from the first point to the third. For example, X values 100
                // and 300 give (300 - 100) * 0.010417, which is about 2.08.
                var width = x2 - point.X * PixelsToInch;

                point = points[i + 1];
                var y2 = point.Y * PixelsToInch;

                point = points[i];
                // Height is measured from the first point to the second. For example, Y values 200
                // and 296 give about 1.0.
                var height = y2 - point.Y * PixelsToInch;

                others.Add(new System.Drawing.RectangleF((float)x1, (float)y1, (float)width, (float)height));
            }
            foreach (var other in others)
            {
                var width = page.Shapes.GetShape(shapeNumber).XForm.Width.Value;
                var height = page.Shapes.GetShape(shapeNumber).XForm.Height.Value;
                // The shape's bounding box starts at its pin minus its local pin, which gives its
                // lower-left corner in page units.
                var rect = new System.Drawing.RectangleF((float)(page.Shapes.GetShape(shapeNumber).XForm.PinX.Value - page.Shapes.GetShape(shapeNumber).XForm.LocPinX.Value), (float)(page.Shapes.GetShape(shapeNumber).XForm.PinY.Value - page.Shapes.GetShape(shapeNumber).XForm.LocPinY.Value), (float)width, (float)height);
                // A shape matches when it mostly overlaps any one of the link rectangles collected
                // so far.
                if (ImageAnnotationHelpers.IsMostlyOverlapping(rect, other))
                {
                    // A background colour is applied only when the annotation has one. Otherwise
                    // the shape keeps its own fill.
                    if (annotation.BackgroundColor != null)
                    {
                        var colors = new NullableValues();
                        colors.SetByteValue(annotation.BackgroundColor);
                        DiagramAnnotationConverter.ApplyShapeColors(page.Shapes.GetShape(shapeNumber), colors);
                    }
                    page.Shapes.GetShape(shapeNumber).Hyperlinks.Add(obj);
                    DiagramAnnotationConverter.AddAnnotationComments(page.Shapes.GetShape(shapeNumber), page, annotation);
                    // Stops at the first matching rectangle, so each shape gets the hyperlink and
                    // comments at most once.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adding distance annotation to document
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotation">Distance annotation</param>
    private void AddAnnotation(Diagram diagram, DistanceAnnotation annotation)
    {
        var pageNumber = annotation.PageNumber ?? 0;
        var page = diagram.Pages[pageNumber];
        var type = AnnotationMappings.AnnotationTypeShapeNames[annotation.Type];
        if (diagram.Masters.GetMasterByName(type) == null)
            DiagramAnnotationConverter.AddMasterFromName(diagram, type);

        var points = new List<Point>();
        points.Add(new Point(annotation.Box.X, DiagramAnnotationConverter.ConvertYFromTop(page, annotation.Box.Y)));
        points.Add(new Point(annotation.Box.X + annotation.Box.Width, DiagramAnnotationConverter.ConvertYFromTop(page, annotation.Box.Y) - annotation.Box.Height));
        // The angle is computed once. It is used both for the distance line and for its text
        // label.
        var angle = DiagramAnnotationConverter.ComputeAngle(points);
        var shape = new Shape();

        var id = diagram.AddShape(shape, type, pageNumber);
        // The new shape is set to angle 0 before it is moved and sized, and gets the computed
        // angle only after that.
        diagram.Pages[pageNumber].Shapes.GetShape(id).SetAngle(0);
        shape = diagram.Pages[pageNumber].Shapes.GetShape(id);
        var dx = points[0].X - points[1].X;
        var dy = points[0].Y - points[1].Y;
        // Length of the line in pixels, found with the Pythagorean formula.
        var length = Math.Sqrt(dx * dx + dy * dy);
        shape.MoveTo((points[0].X + points[1].X) / 2.0f * PixelsToInch, (points[0].Y + points[1].Y) / 2.0f * PixelsToInch);
        shape.SetWidth(length * PixelsToInch);
        shape.SetAngle(angle);

        // Begin and end points are written in page units after the rotation, so the ends match the
        // two points exactly.
        shape.XForm1D.BeginX.Value = points[0].X * PixelsToInch;
        shape.XForm1D.EndX.Value = points[1].X * PixelsToInch;
        shape.XForm1D.BeginY.Value = points[0].Y * PixelsToInch;
        shape.XForm1D.EndY.Value = points[1].Y * PixelsToInch;

        DiagramAnnotationConverter.AddAnnotationComments(shape, page, annotation);
        var colors = new NullableValues();
        colors.SetByteValue(annotation.Opacity);
        colors.SetOffsetValue(annotation.PenColor);
        colors.SetByteValue(annotation.PenWidth);
        DiagramAnnotationConverter.ApplyShapeColors(shape, colors);
        DiagramAnnotationConverter.ApplyShapeProtection(shape, AnnotationType.Distance);
        shape.Name = AnnotationShapeName;

        // The label is a separate text-field shape. Its text is the box diagonal rounded to whole
        // pixels, for example a 300 by 400 box gives "500 px". Its box is 10 px larger in each
        // direction, and its font colour is the pen colour.
        double border = 0;
        var textFieldAnnotation = new TextFieldAnnotation
        {
            PageNumber = annotation.PageNumber,
            Type = AnnotationType.TextField,
            Text = $"{Math.Round(Math.Sqrt(Math.Pow(annotation.Box.X - (annotation.Box.X + annotation.Box.Width), 2) + Math.Pow(annotation.Box.Y - (annotation.Box.Y + annotation.Box.Height), 2)))} px",
            Opacity = annotation.Opacity,
            Box = new Rectangle(annotation.Box.X, annotation.Box.Y, annotation.Box.Width + 10, annotation.Box.Height + 10),
            FontColor = annotation.PenColor,
        };
        // A null PenWidth leaves the border offset at 0, which puts the label's top margin at
        // -0.5.
        if (annotation.PenWidth != null)
            border = annotation.PenWidth.Value;
        // Reuses the text-field overload with rotate set to true. The label is therefore turned to
        // the line's angle, has no border and gets no second set of comments.
        AddAnnotation(diagram, textFieldAnnotation, true, angle, border);
        // The line pattern is applied after the label is added, and only to the distance line
        // itself.
        DiagramAnnotationConverter.ApplyLinePattern(shape, annotation.PenStyle);
    }

    /// <summary>
    /// Adding watermark annotation to document
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotation">Watermark annotation</param>
    private void AddAnnotation(Diagram diagram, WatermarkAnnotation annotation)
    {
        var type = AnnotationMappings.AnnotationTypeShapeNames[annotation.Type];
        if (diagram.Masters.GetMasterByName(type) == null)
            DiagramAnnotationConverter.AddMasterFromName(diagram, type);

        // A watermark does not use PageNumber. It adds one shape to every page of the diagram.
        for (var pageIndex = 0; pageIndex < diagram.Pages.Count; pageIndex++)
        {
            var page = diagram.Pages[pageIndex];

            // The converted box is computed on every page. It is used for placement when AutoScale
            // is off, and is always passed to PositionWatermark.
            var rec = DiagramAnnotationConverter.ConvertRectangleToPoints(annotation.Box, page.PageSheet.PageProps.PageHeight.Value);
            long id;
            if (annotation.AutoScale)
            {
                // With AutoScale, the shape is centred on the page and covers its full width and
                // height.
                id = diagram.AddShape(page.PageSheet.PageProps.PageWidth.Value / 2,
                    page.PageSheet.PageProps.PageHeight.Value / 2,
                    page.PageSheet.PageProps.PageWidth.Value,
                    page.PageSheet.PageProps.PageHeight.Value, type, pageIndex);
            }
            else
            {
                id = diagram.AddShape(rec.X, rec.Y, rec.Width, rec.Height, type, pageIndex);
            }

            var shape = page.Shapes.GetShape(id);
            shape.Name = AnnotationShapeName;

            shape.Type = TypeValue.Shape;
            shape.Text.Value.Add(new Txt(annotation.Text));

            var txtAlign = new Para();
            txtAlign.IX = 0;
            txtAlign.HorzAlign.Value = HorzAlignValue.LeftAlign;
            shape.TextBlock.VerticalAlign.Value = VerticalAlignValue.Top;
            shape.Paras.Add(txtAlign);

            shape.TextStyle = diagram.StyleSheets[3];
            // Turns off the line and fill patterns so that only the watermark text is visible.
            shape.Line.LinePattern.Value = 0;
            shape.Fill.FillPattern.Value = 0;
            // A null Angle leaves the shape unrotated. Otherwise the angle is multiplied by a
            // fixed factor; for example, 90 becomes about 1.5708.
            shape.SetAngle((annotation.Angle == null) ? 0 : annotation.Angle.Value * 0.017453299835324287);
            DiagramAnnotationConverter.ApplyShapeProtection(shape, AnnotationType.Watermark);
            DiagramAnnotationConverter.AddAnnotationComments(shape, page, annotation);

            // Formatting is added only to a shape without characters. In that case the AutoScale
            // sizing below runs as well.
            if (shape.Chars.Count == 0)
            {
                var charAlign = new Char();
                charAlign.IX = 0;
                if (annotation.FontColor != null)
                {
                    charAlign.Color.Value = DiagramAnnotationConverter.ToHexColor(annotation.FontColor.Value);
                }
                // Starts from FontSize, or 12 if it is null. With AutoScale on, this size is
                // replaced further down.
                charAlign.Size.Value = (annotation.FontSize ?? 12) * 0.013888999819755554;
                charAlign.FontName.Value = string.IsNullOrEmpty(annotation.FontFamily) ? "Arial" : annotation.FontFamily;
                // Transparency is one minus opacity, and a null opacity counts as 0.5. For
                // example, opacity 0.2 gives a transparency of 0.8.
                charAlign.ColorTrans.Value = 1.0 - (annotation.Opacity ?? 0.5);
                                    
                if (annotation.AutoScale)
                {
                    txtAlign.HorzAlign.Value = HorzAlignValue.Center;
                    shape.TextBlock.VerticalAlign.Value = VerticalAlignValue.Middle;
                    // The starting font size is half the page diagonal. For example, an 8.5 by 11
                    // page has a diagonal of about 13.90, which gives a size of about 6.95.
                    var hype = Math.Sqrt(
                        Math.Pow(page.PageSheet.PageProps.PageHeight.Value, 2) +
                        Math.Pow(page.PageSheet.PageProps.PageWidth.Value, 2));
                    charAlign.Size.Value = hype / 2;

                    Font font = new Font(annotation.FontFamily, (float) (hype/2), FontStyle.Regular, GraphicsUnit.Inch);
                    float fsize = (float) charAlign.Size.Value;
                    double currentSize = fsize;
                    SizeF size = new SizeF();
                    // A 1x1 bitmap provides a Graphics object that can measure text in inches, the
                    // same unit as the page width.
                    var image = new System.Drawing.Bitmap(1, 1);
                    var graph = Graphics.FromImage(image);
                    graph.PageUnit = GraphicsUnit.Inch;
                    size = graph.MeasureString(annotation.Text, font);
                    // Shrinks the size in steps of 0.1 until the measured text fits the page
                    // width. The size recorded is always the last one measured.
                    while (size.Width > page.PageSheet.PageProps.PageWidth.Value)
                    {
                        currentSize -= 0.1;
                        fsize = (float) currentSize;
                        font.Dispose();
                        font = new Font(annotation.FontFamily, fsize, FontStyle.Regular, GraphicsUnit.Inch);
                        size = graph.MeasureString(annotation.Text, font);
                        charAlign.Size.Value = fsize;
                        // Stops once the size has dropped below 1, even if the text still does not
                        // fit, so the size can end just under 1.
                        if (currentSize < 1)
                            break;
                    }
                    // The last font, the Graphics object and the bitmap are all disposed after
                    // measuring.
                    font.Dispose();
                    graph.Dispose();
                    image.Dispose();
                }

                shape.Chars.Add(charAlign);
            }
            // Final placement depends on the annotation, the page and the converted box.
            DiagramAnnotationConverter.PositionWatermark(shape, annotation, page, rec);
        }
    }

    /// <summary>
    /// Adding polyline annotation to document
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotation">Polyline annotation</param>
    private void AddAnnotation(Diagram diagram, PolylineAnnotation annotation)
    {
        var pageNumber = annotation.PageNumber.GetValueOrDefault();
        var page = diagram.Pages[pageNumber];

        // The page height is used both to convert the box and as the reference for flipping the
        // vertical position of each point.
        var pageTo = page.PageSheet.PageProps.PageHeight.Value;
        var recOverlapped = DiagramAnnotationConverter.ConvertRectangleToPoints(annotation.Box, pageTo);

        // The shape's outline comes from the points parsed out of SvgPath. The path must give at
        // least one point, because points[0] is read below.
        var points1 = SvgPathParser.ParsePoints(annotation.SvgPath);
        var points = new List<Point>();

        double posX = annotation.Box.X * PixelsToInch;
        // posY is the box's bottom edge measured from the page bottom. For example, page height 11
        // with Y 96 and Height 192 gives 11 - 1 - 2 = 8.
        var posY = pageTo - annotation.Box.Y * PixelsToInch - annotation.Box.Height * PixelsToInch;
        foreach (var point in points1)
        {
            // Each path point is scaled to page units and then placed relative to the box origin
            // by ComputePoint.
            points.Add(DiagramAnnotationConverter.ComputePoint(point.X * PixelsToInch, point.Y * PixelsToInch, posX, posY, pageTo));
        }

        var type = AnnotationMappings.AnnotationTypeShapeNames[annotation.Type];
        if (diagram.Masters.GetMasterByName(type) == null)
            DiagramAnnotationConverter.AddMasterFromName(diagram, type);
        // Sets PatternFlags to 1 on the master every time, including when the master already
        // existed.
        diagram.Masters.GetMasterByName(AnnotationMappings.AnnotationTypeShapeNames[annotation.Type]).PatternFlags = 1;
        
        var id = diagram.AddShape(recOverlapped.X, recOverlapped.Y, recOverlapped.Width, recOverlapped.Height, type, pageNumber);
        var shape = page.Shapes.GetShape(id);

        // Clears the coordinates in the master's geometry, so the inherited outline does not add
        // to the path written below.
        foreach (Geom masterGeomShape in shape.MasterShape.Geoms)
        {
            masterGeomShape.CoordinateCol.Clear();
        }

        shape.Name = AnnotationShapeName;
        DiagramAnnotationConverter.AddAnnotationComments(shape, page, annotation);

        // A shape with no geometry section gets one, so that Geoms[0] exists to hold the path.
        if (shape.Geoms.Count == 0)
            shape.Geoms.Add(new Geom());
        var geomShape = shape.Geoms[0];
        shape.Geoms[0].CoordinateCol.Clear();
        // The path starts with a MoveTo at row 1. Each following point adds a LineTo, with row
        // indexes continuing 2, 3 and so on.
        var moveTo = new MoveTo();
        moveTo.X.Value = points[0].X;
        moveTo.Y.Value = points[0].Y;
        moveTo.IX = 1;
        geomShape.CoordinateCol.Add(moveTo);
        for (var i = 1; i < points.Count; i++)
        {
            var lineTo = new LineTo();
            lineTo.X.Value = points[i].X;
            lineTo.Y.Value = points[i].Y;
            lineTo.IX = i + 1;
            geomShape.CoordinateCol.Add(lineTo);
        }

        // The angle is reset to 0 because the rotation is already built into the point
        // coordinates.
        shape.XForm.Angle.Value = 0;
        // The begin and end points run across the box width at its vertical middle.
        shape.XForm1D.BeginX.Value = posX;
        shape.XForm1D.BeginY.Value = posY + recOverlapped.Height / 2.0f;
        shape.XForm1D.EndX.Value = posX + recOverlapped.Width;
        shape.XForm1D.EndY.Value = posY + recOverlapped.Height / 2.0f;
        DiagramAnnotationConverter.ApplyShapeProtection(shape, AnnotationType.Polyline);
        var colors = new NullableValues();
        colors.SetByteValue(annotation.Opacity);
        colors.SetOffsetValue(annotation.PenColor);
        colors.SetByteValue(annotation.PenWidth);
        DiagramAnnotationConverter.ApplyShapeColors(shape, colors);
        DiagramAnnotationConverter.ApplyLinePattern(shape, annotation.PenStyle);
    }

    /// <summary>
    /// Adding area annotation to document
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotation">Area annotation</param>
    private void AddAnnotation(Diagram diagram, AreaAnnotation annotation)
    {
        // The shared converter builds and places the shape. This overload only adds comments, the
        // shape type, colours, the name and the line pattern.
        var shape = DiagramAnnotationConverter.CreateAnnotationShape(diagram, annotation);

        var page = diagram.Pages[annotation.PageNumber ?? 0];
        DiagramAnnotationConverter.AddAnnotationComments(shape, page, annotation);
        shape.Type = TypeValue.Shape;

        var colors = new NullableValues();
        colors.SetByteValue(annotation.BackgroundColor);
        colors.SetByteValue(annotation.Opacity);
        colors.SetOffsetValue(annotation.PenColor);
        colors.SetByteValue(annotation.PenWidth);
        DiagramAnnotationConverter.ApplyShapeColors(shape, colors);

        shape.Name = AnnotationShapeName;
        DiagramAnnotationConverter.ApplyLinePattern(shape, annotation.PenStyle);
    }

    /// <summary>
    /// Adding ellipse annotation to document
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotation">Ellipse annotation</param>
    private void AddAnnotation(Diagram diagram, EllipseAnnotation annotation)
    {
        // Uses the same steps as the area overload, but the shape is built by the converter for
        // the ellipse type.
        var shape = DiagramAnnotationConverter.CreateAnnotationShape(diagram, annotation);

        var page = diagram.Pages[annotation.PageNumber ?? 0];
        DiagramAnnotationConverter.AddAnnotationComments(shape, page, annotation);
        shape.Type = TypeValue.Shape;

        var colors = new NullableValues();
        colors.SetByteValue(annotation.BackgroundColor);
        colors.SetByteValue(annotation.Opacity);
        colors.SetOffsetValue(annotation.PenColor);
        colors.SetByteValue(annotation.PenWidth);
        DiagramAnnotationConverter.ApplyShapeColors(shape, colors);

        shape.Name = AnnotationShapeName;
        DiagramAnnotationConverter.ApplyLinePattern(shape, annotation.PenStyle);
    }
    
    /// <summary>
    /// Adding image annotation to document
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotation">Image annotation</param>
    private void AddAnnotation(Diagram diagram, ImageAnnotation annotation)
    {
        var page = diagram.Pages[annotation.PageNumber ?? 0];

        var outAnnotation = new ImageAnnotation();
        // Moves the box 50 px left and 50 px along Y before converting it. For example, X 200 and
        // Y 100 become 150 and 150.
        outAnnotation.Box = new Rectangle(annotation.Box.X + (50F * -1), annotation.Box.Y + 50F, annotation.Box.Width, annotation.Box.Height);
        var rec = DiagramAnnotationConverter.ConvertRectangleToPoints(outAnnotation.Box, page.PageSheet.PageProps.PageHeight.Value);
        // The annotation is rendered to an image for the Diagram document type and added as an
        // image shape on the page. This call goes through page.AddShape rather than
        // diagram.AddShape.
        var shapeId = page.AddShape(rec.X, rec.Y, rec.Width, rec.Height, ImageAnnotationRenderer.RenderAnnotationImage(annotation, DocumentType.Diagram));
        var shapeOut = page.Shapes.GetShape(shapeId);
        // A line weight of 0 leaves no visible border around the image.
        shapeOut.Line.LineWeight.Value = 0;
        shapeOut.Name = AnnotationShapeName;

        // Rotation is applied only when Angle is set. It uses the same kind of multiplier as the
        // watermark; for example, 45 becomes about 0.785.
        if (annotation.Angle != null)
            shapeOut.SetAngle(0.017453292519943295 * annotation.Angle.Value);
    }

    /// <summary>
    /// Adding resources redaction annotation to document
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotation">Resources redaction annotation</param>
    private void AddAnnotation(Diagram diagram, ResourcesRedactionAnnotation annotation)
    {
        // The redaction covers its area with a black fill and a black line of zero weight. No
        // annotation colours are used.
        var shape = DiagramAnnotationConverter.CreateAnnotationShape(diagram, annotation);

        var page = diagram.Pages[annotation.PageNumber ?? 0];
        DiagramAnnotationConverter.AddAnnotationComments(shape, page, annotation);

        shape.Type = TypeValue.Shape;
        shape.Fill.FillForegnd.Value = "#000000";
        shape.Line.LineColor.Value = "#000000";
        shape.Line.LineWeight.Value = 0.0;

        shape.Name = AnnotationShapeName;
    }

    /// <summary>
    /// Adding point annotation to document
    /// </summary>
    /// <param name="diagram">Diagram</param>
    /// <param name="annotation">Point annotation</param>
    private void AddAnnotation(Diagram diagram, PointAnnotation annotation)
    {
        var pageNumber = annotation.PageNumber ?? 0;

        var page = diagram.Pages[pageNumber];
        var type = AnnotationMappings.AnnotationTypeShapeNames[annotation.Type];
        if (diagram.Masters.GetMasterByName(type) == null)
            DiagramAnnotationConverter.AddMasterFromName(diagram, type);
        var rec = DiagramAnnotationConverter.ConvertRectangleToPoints(annotation.Box, page.PageSheet.PageProps.PageHeight.Value);
        // A point is drawn as a 0.01 by 0.01 shape placed at the box's converted X and Y. The
        // box's width and height are ignored.
        var shapeId = diagram.AddShape(rec.X, rec.Y, 0.01, 0.01, type, pageNumber);
        
        var shapePt = page.Shapes.GetShape(shapeId);
        DiagramAnnotationConverter.AddAnnotationComments(shapePt, diagram.Pages[annotation.PageNumber ?? 0], annotation);
        shapePt.Type = TypeValue.Shape;
        shapePt.Name = AnnotationShapeName;
        // Receives an empty value set, so no annotation colours are added.
        DiagramAnnotationConverter.ApplyShapeColors(shapePt, new NullableValues());
    }

    /// <summary>
    /// Create shape default states for text annotations
    /// </summary>
    private List<ShapeDefaultState> CreateShapeDefaultStates(Diagram diagram, List<AnnotationBase> annotations, Stream streamToSave)
    {
        // Sorts the caller's list in place with AnnotationTypeComparer2 before the defaults are
        // loaded, so the states come out in sorted order.
        ListSorter.InsertionSort<AnnotationBase>(annotations, new AnnotationTypeComparer2());
        // The stream is passed on to LoadShapeDefaults, which returns the states that ApplyPrimary
        // then stores.
        return DiagramAnnotationConverter.LoadShapeDefaults(diagram, annotations, streamToSave);
    }
}
