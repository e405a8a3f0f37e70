/*
 * Draws annotation models into an Aspose.Cells workbook, using each annotation's page number as a
 * worksheet index. ApplyPrimary handles the text-markup types by restyling the cells that fall
 * inside quad-point rectangles. ApplySecondary draws rectangles, ovals, text boxes, lines and
 * pictures, mostly anchored to the cell under the box's top-left corner plus a pixel offset into
 * that cell. The distance type reuses the text-field path to draw its length label. Where cells
 * are touched, their prior state is captured as CellDefaultState and stored in the annotation's
 * StateBeforeAnnotation.
 */
using Aspose.Cells;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Options;
using GalnoRas.Annotation.Projects.Cells.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Drawing = Aspose.Cells.Drawing;

/// <summary>
/// Both overrides walk the list in order and dispatch on annotation.Type; a type missing from a
/// switch is skipped without error, and args is never read.
/// </summary>
internal sealed class CellsAnnotationRenderer : AnnotationProcessor<Workbook>
{
    private readonly CultureInfo _culture;
    private readonly ICultureFormatter _annotationRepliesHandler;

    public CellsAnnotationRenderer(CultureInfo culture, ICultureFormatter annotationRepliesHandler)
    {
        _culture = culture;
        _annotationRepliesHandler = annotationRepliesHandler;
    }

    /// <summary>
    /// Each case casts with 'as', so a handler receives null when the runtime class does not match
    /// the Type value.
    /// </summary>
    protected override void ApplySecondary(Workbook iDocument, List<AnnotationBase> aoAnnotations, params object[] args)
    {
        foreach (var annotation in aoAnnotations)
        {
            switch (annotation.Type)
            {
                case AnnotationType.Area:
                    AnnotateArea(iDocument, annotation as AreaAnnotation);
                    break;
                case AnnotationType.Arrow:
                    AnnotateArrow(iDocument, annotation as ArrowAnnotation);
                    break;
                case AnnotationType.Distance:
                    AnnotateDistance(iDocument, annotation as DistanceAnnotation);
                    break;
                case AnnotationType.Ellipse:
                    AnnotateEllipse(iDocument, annotation as EllipseAnnotation);
                    break;
                case AnnotationType.Image:
                    AnnotateImage(iDocument, annotation as ImageAnnotation);
                    break;
                case AnnotationType.Link:
                    AnnotateLink(iDocument, annotation as LinkAnnotation);
                    break;
                case AnnotationType.Point:
                    AnnotatePoint(iDocument, annotation as PointAnnotation);
                    break;
                case AnnotationType.Polyline:
                    AnnotatePolyline(iDocument, annotation as PolylineAnnotation);
                    break;
                case AnnotationType.TextField:
                    // Passing false selects the plain text-field behaviour: a comment is attached
                    // and the rotated-label margin changes are skipped.
                    AnnotateTextField(iDocument, annotation as TextFieldAnnotation, false);
                    break;
                case AnnotationType.ResourcesRedaction:
                    AnnotateResource(iDocument, annotation as ResourcesRedactionAnnotation);
                    break;
                case AnnotationType.Watermark:
                    AnnotateWatermark(iDocument, annotation as WatermarkAnnotation);
                    break;
            }
        }
    }

    /// <summary>
    /// All five markup types take the same cell path, so any difference in how they look has to
    /// come from ApplyAnnotationStyle, which receives the annotation itself.
    /// </summary>
    protected override void ApplyPrimary(Workbook iDocument, List<AnnotationBase> aoAnnotations, params object[] args)
    {
        foreach (var annotation in aoAnnotations)
        {
            switch (annotation.Type)
            {
                case AnnotationType.TextRedaction:
                    HighlightCells(iDocument, annotation as TextRedactionAnnotation);
                    break;
                case AnnotationType.TextHighlight:
                    HighlightCells(iDocument, annotation as HighlightAnnotation);
                    break;
                case AnnotationType.TextUnderline:
                    HighlightCells(iDocument, annotation as UnderlineAnnotation);
                    break;
                case AnnotationType.TextStrikeout:
                    HighlightCells(iDocument, annotation as StrikeoutAnnotation);
                    break;
                case AnnotationType.TextReplacement:
                    HighlightCells(iDocument, annotation as ReplacementAnnotation);
                    break;
            }
        }
    }

    /// <summary>
    /// Annotates text
    /// </summary>
    /// <param name="ofDocument">Documents</param>
    /// <param name="oAnnotation">Annotation</param>
    public void HighlightCells(Workbook ofDocument, AnnotationBase oAnnotation)
    {
        // The page number is used as a zero-based worksheet index.
        var sheet = ofDocument.Worksheets[ImageAnnotationHelpers.GetValueOrZero(oAnnotation.PageNumber)];

        var lstPoints = ((IPoints)oAnnotation)?.Points;
        List<CellDefaultState> statesBeforeAnnotation = new List<CellDefaultState>();
        List<RectangleF> grips = new List<RectangleF>();
        // After sorting, each run of four points describes one rectangle, and the loop below reads
        // them in steps of four.
        lstPoints = PointGeometry.SortQuadPoints(lstPoints);

        for (int i = 0; i < lstPoints.Count; i = i + 4)
        {
            // Point i is the top-left corner, i+1 supplies the bottom edge and i+2 the right edge;
            // for example (10,20),(10,35),(60,20),(60,35) gives RectangleF(10,20,50,15).
            var rec = new RectangleF(lstPoints[i].X, lstPoints[i].Y, lstPoints[i + 2].X - lstPoints[i].X, lstPoints[i + 1].Y - lstPoints[i].Y);
            grips.Add(rec);
        }

        // Quads can overlap, so each cell is collected once and a cell covered by two rectangles
        // is styled only once.
        var cellsWithText = new List<Cell>();
        foreach (var point in grips)
        {
            //get cells location, which are included in cell mask rectangles 
            var matchedCells = ImageAnnotationHelpers.FindCellsInRect(sheet, point);
            foreach (var cell in matchedCells)
            {
                if (!cellsWithText.Contains(cell))
                {
                    cellsWithText.Add(cell);
                }
            }
        }

        // Cells with a null Value are neither styled nor recorded. currentCell ends as the last
        // styled cell in collection order, so each annotation adds at most one comment.
        Cell currentCell = null;
        foreach (var cell in cellsWithText)
        {
            if (cell.Value != null)
            {
                // The state is captured before the style is applied, so it holds the cell as it
                // was.
                statesBeforeAnnotation.Add(new CellDefaultState(cell));
                ImageAnnotationHelpers.ApplyAnnotationStyle(sheet, cell, oAnnotation);
                currentCell = cell;
            }
        }

        if (currentCell != null)
        {
            ImageAnnotationHelpers.AddCommentForCell(sheet, currentCell, oAnnotation);
        }

        // If no cell had a value, StateBeforeAnnotation is left as it was rather than set to an
        // empty array.
        if (statesBeforeAnnotation.Count > 0)
        {
            oAnnotation.StateBeforeAnnotation = statesBeforeAnnotation.ToArray();
        }
    }

    /// <summary>
    /// Anchors a rectangle to the cell under the box's top-left corner, using the box position
    /// minus that cell's pixel origin as the offset.
    /// </summary>
    private void AnnotateArea(Workbook ofDocument, AreaAnnotation oAnnotation)
    {
        var page = ImageAnnotationHelpers.GetValueOrZero(oAnnotation.PageNumber);
        var oSheet = ofDocument.Worksheets[page];

        var cell = ImageAnnotationHelpers.GetCellAtPosition(oSheet, oAnnotation.Box.X, oAnnotation.Box.Y);
        var cellPosition = ImageAnnotationHelpers.GetCellPixelOrigin(cell);
        // Offsets are relative to the anchor cell; for example box X=130, Y=45 over a cell whose
        // origin is (128,40) gives a row offset of 5 and a column offset of 2.
        var shape = oSheet.Shapes.AddRectangle(cell.Row, (int)oAnnotation.Box.Y - cellPosition.Y, cell.Column, (int)oAnnotation.Box.X - cellPosition.X, (int)oAnnotation.Box.Height, (int)oAnnotation.Box.Width);
        // Area, ellipse and text field call the same four setters in the same order, so all three
        // share one line-styling path.
        var lineOptions = new OptionalValues();
        lineOptions.SetOptionalByte(oAnnotation.Opacity);
        lineOptions.SetOptionalByte(oAnnotation.BackgroundColor);
        lineOptions.SetOptionalIntB(oAnnotation.PenColor);
        lineOptions.SetOptionalByte(oAnnotation.PenWidth);
        ImageAnnotationHelpers.ApplyLineStyle(shape, lineOptions);
        // Free floating keeps the shape's size and position when rows or columns are resized.
        shape.Placement = Drawing.PlacementType.FreeFloating;
        // Every drawn shape in this class is named with the "sh_" prefix plus the annotation id.
        shape.Name = "sh_" + oAnnotation.Id;

        ImageAnnotationHelpers.ApplyDashStyle(shape, oAnnotation.PenStyle);
        // The comment is placed at the shape's upper-left cell, which is read back from the shape
        // after it has been created.
        ImageAnnotationHelpers.AddCommentAt(oSheet, shape.UpperLeftRow, shape.UpperLeftColumn, oAnnotation);
    }

    /// <summary>
    /// Matches AnnotateArea step for step, except that the shape is an oval.
    /// </summary>
    private void AnnotateEllipse(Workbook ofDocument, EllipseAnnotation oAnnotation)
    {
        var page = ImageAnnotationHelpers.GetValueOrZero(oAnnotation.PageNumber);
        var oSheet = ofDocument.Worksheets[page];

        var cell = ImageAnnotationHelpers.GetCellAtPosition(oSheet, oAnnotation.Box.X, oAnnotation.Box.Y);
        var cellPosition = ImageAnnotationHelpers.GetCellPixelOrigin(cell);
        var shape = oSheet.Shapes.AddOval(cell.Row, (int)oAnnotation.Box.Y - cellPosition.Y, cell.Column, (int)oAnnotation.Box.X - cellPosition.X, (int)oAnnotation.Box.Height, (int)oAnnotation.Box.Width);
        var lineOptions = new OptionalValues();
        lineOptions.SetOptionalByte(oAnnotation.Opacity);
        lineOptions.SetOptionalByte(oAnnotation.BackgroundColor);
        lineOptions.SetOptionalIntB(oAnnotation.PenColor);
        lineOptions.SetOptionalByte(oAnnotation.PenWidth);
        ImageAnnotationHelpers.ApplyLineStyle(shape, lineOptions);
        shape.Placement = Drawing.PlacementType.FreeFloating;
        shape.Name = "sh_" + oAnnotation.Id;

        ImageAnnotationHelpers.ApplyDashStyle(shape, oAnnotation.PenStyle);
        ImageAnnotationHelpers.AddCommentAt(oSheet, shape.UpperLeftRow, shape.UpperLeftColumn, oAnnotation);
    }

    /// <summary>
    /// Unlike the other shapes, the picture is placed with the box coordinates as absolute pixel
    /// top and left, with no anchor cell.
    /// </summary>
    private void AnnotateImage(Workbook ofDocument, ImageAnnotation oAnnotation)
    {
        using (var image = ImageAnnotationRenderer.RenderAnnotationImage(oAnnotation, DocumentType.Cells))
        {
            // The whole stream is copied into the buffer with a single Read call sized to the
            // stream length.
            var imgBytes = new byte[image.Length];
            image.Read(imgBytes, 0, (int)image.Length);
            image.Close();

            var shape = ofDocument.Worksheets[oAnnotation.PageNumber ?? 0].Shapes.AddFreeFloatingShape(Drawing.MsoDrawingType.Picture, (int)oAnnotation.Box.Y, (int)oAnnotation.Box.X, (int)oAnnotation.Box.Height, (int)oAnnotation.Box.Width, imgBytes, false);
            if (oAnnotation.Angle != null)
            {
                // Rotation is applied only when an angle is given; otherwise the picture keeps its
                // default angle.
                shape.RotationAngle = (double) oAnnotation.Angle;
            }
            shape.Name = "sh_" + oAnnotation.Id;
        }
    }

    /// <summary>
    /// Draws an opaque black box over the area. The annotation's own colours and pen are ignored,
    /// and no cell state is recorded because no cell is changed.
    /// </summary>
    private void AnnotateResource(Workbook ofDocument, ResourcesRedactionAnnotation oAnnotation)
    {
        int page = ImageAnnotationHelpers.GetValueOrZero(oAnnotation.PageNumber);
        var oSheet = ofDocument.Worksheets[page];

        var cell = ImageAnnotationHelpers.GetCellAtPosition(oSheet, oAnnotation.Box.X, oAnnotation.Box.Y);
        var cellPosition = ImageAnnotationHelpers.GetCellPixelOrigin(cell);
        var shape = oSheet.Shapes.AddRectangle(cell.Row, (int)oAnnotation.Box.Y - cellPosition.Y, cell.Column, (int)oAnnotation.Box.X - cellPosition.X, (int)oAnnotation.Box.Height, (int)oAnnotation.Box.Width);
        // Both fill and outline are forced to black, so the box hides what lies under it.
        shape.Fill.SolidFill.Color = Color.Black;
        shape.Line.SolidFill.Color = Color.Black;
        shape.Placement = Drawing.PlacementType.FreeFloating;
        shape.Name = "sh_" + oAnnotation.Id;

        ImageAnnotationHelpers.AddCommentAt(oSheet, shape.UpperLeftRow, shape.UpperLeftColumn, oAnnotation);
    }

    /// <summary>
    /// Also builds the length label for AnnotateDistance when isDistance is true. In that case
    /// additionalDegree is the label's rotation and distanceLineWidth is the pen width of the
    /// measured line.
    /// </summary>
    private void AnnotateTextField(Workbook ofDocument, TextFieldAnnotation oAnnotation, bool isDistance, double additionalDegree = 0, double distanceLineWidth = 0)
    {
        int page = ImageAnnotationHelpers.GetValueOrZero(oAnnotation.PageNumber);
        var oSheet = ofDocument.Worksheets[page];

        var cell = ImageAnnotationHelpers.GetCellAtPosition(oSheet, oAnnotation.Box.X, oAnnotation.Box.Y);
        var cellPosition = ImageAnnotationHelpers.GetCellPixelOrigin(cell);

        var shape = oSheet.Shapes.AddTextBox(cell.Row, (int)oAnnotation.Box.Y - cellPosition.Y, cell.Column, (int)oAnnotation.Box.X - cellPosition.X, (int)oAnnotation.Box.Height, (int)oAnnotation.Box.Width);
        var lineOptions = new OptionalValues();
        lineOptions.SetOptionalByte(oAnnotation.Opacity);
        lineOptions.SetOptionalByte(oAnnotation.BackgroundColor);
        lineOptions.SetOptionalIntB(oAnnotation.PenColor);
        lineOptions.SetOptionalByte(oAnnotation.PenWidth);
        ImageAnnotationHelpers.ApplyLineStyle(shape, lineOptions);
        shape.Text = oAnnotation.Text;

        // FontColor is read as a packed ARGB integer; when it is null the default style colour is
        // used.
        shape.TextOptions.Fill.SolidFill.Color = oAnnotation.FontColor == null ? StyleMaps.DefaultBackColor : Color.FromArgb((int)oAnnotation.FontColor);
        // Transparency is the inverse of opacity: opacity 0.8 gives 0.2, and a null opacity gives
        // 0.5.
        shape.TextOptions.Fill.SolidFill.Transparency = 1 - (oAnnotation.Opacity == null ? 0.5 : (double)oAnnotation.Opacity);
        // A null font size falls back to 12 points.
        shape.TextOptions.Size = oAnnotation.FontSize == null ? 12 : (int)oAnnotation.FontSize;
        if (!string.IsNullOrEmpty(oAnnotation.FontFamily))
        {
            shape.Font.Name = oAnnotation.FontFamily;
        }
        shape.Placement = Drawing.PlacementType.FreeFloating;
        shape.Name = "sh_" + oAnnotation.Id;
        ImageAnnotationHelpers.ApplyDashStyle(shape, oAnnotation.PenStyle);
        // An alignment value of 0 means centred; any other value is looked up in
        // StyleMaps.TextAlignments.
        shape.TextHorizontalAlignment = oAnnotation.TextHorizontalAlignment != 0 ? StyleMaps.TextAlignments[oAnnotation.TextHorizontalAlignment] : TextAlignmentType.Center;

        // The distance label is turned to the line's angle and its border is made fully
        // transparent. Its text is then lifted by cutting the top margin by 35 plus the pen width,
        // so pen width 2 reduces the margin by 37.
        if (isDistance)
        {
            shape.RotationAngle = additionalDegree;
            shape.Line.Transparency = 1;
            shape.TextVerticalAlignment = TextAlignmentType.Center;
            shape.TextBody.TextAlignment.TopMarginPt -= (35 + distanceLineWidth);
            // When the shape starts left of zero, the bottom margin moves by 1.75 times X. With
            // X=-10 it rises by 17.5 at angles over 180 and falls by 17.5 otherwise.
            if (shape.X < 0)
            {
                if (additionalDegree > 180)
                    shape.TextBody.TextAlignment.BottomMarginPt -= (shape.X * 1.75);
                else
                    shape.TextBody.TextAlignment.BottomMarginPt += (shape.X * 1.75);
            }
            // Applies only to labels on the top edge whose angle lies strictly between 90 and 270.
            if (shape.Y == 0 && additionalDegree > 90 && additionalDegree < 270)
            {
                shape.TextBody.TextAlignment.BottomMarginPt -= 23.333333333333332;
            }

            // Turning wrapping off keeps the measured length on a single line.
            shape.IsTextWrapped = false;
        }
        else
        {
            // Only plain text fields get their own comment; the distance label relies on the
            // comment that AnnotateDistance adds to its line.
            ImageAnnotationHelpers.AddCommentAt(oSheet, shape.UpperLeftRow, shape.UpperLeftColumn, oAnnotation);
        }
    }

    /// <summary>
    /// Ignores PageNumber and adds one text box to every worksheet at the same box position. Each
    /// copy gets its own comment.
    /// </summary>
    private void AnnotateWatermark(Workbook workbook, WatermarkAnnotation annotation)
    {
        foreach (Worksheet worksheet in workbook.Worksheets)
        {
            var cell = ImageAnnotationHelpers.GetCellAtPosition(worksheet, annotation.Box.X, annotation.Box.Y);
            var cellPosition = ImageAnnotationHelpers.GetCellPixelOrigin(cell);
            var shape = worksheet.Shapes.AddTextBox(cell.Row, (int)annotation.Box.Y - cellPosition.Y, cell.Column, (int)annotation.Box.X - cellPosition.X, (int)annotation.Box.Height, (int)annotation.Box.Width);

            //remove textbox border
            shape.Line.FillType = Drawing.FillType.None;
            // The fill is removed along with the border, so only the text shows.
            shape.Fill.FillType = Drawing.FillType.None;


            shape.Text = annotation.Text;
            shape.TextOptions.Fill.SolidFill.Color = annotation.FontColor == null ? StyleMaps.DefaultBackColor : Color.FromArgb((int)annotation.FontColor);
            shape.TextOptions.Fill.SolidFill.Transparency = 1 - (annotation.Opacity == null ? 0.5 : (double)annotation.Opacity);
            shape.TextOptions.Size = annotation.FontSize == null ? 12 : (int)annotation.FontSize;
            if (!string.IsNullOrEmpty(annotation.FontFamily))
            {
                shape.Font.Name = annotation.FontFamily;
            }

            shape.Placement = Drawing.PlacementType.FreeFloating;
            shape.Name = "sh_" + annotation.Id;
            // A null angle leaves the watermark unrotated.
            shape.RotationAngle = annotation.Angle == null ? 0 : (double)annotation.Angle;

            // Starts the font at half the shape's diagonal and shrinks it one point at a time
            // until the GDI+ measured width fits the shape. For example, 300 by 400 gives a
            // diagonal of 500 and a starting size of 250. The loop also stops once the size drops
            // below 10, so the final size can be just under 10.
            if (annotation.AutoScale)
            {
                var diagonalLength = Math.Sqrt(Math.Pow(shape.Width, 2) + Math.Pow(shape.Height, 2)); // Find length of Diagonal line by relating with Width & Height of the watermark shape

                shape.TextOptions.Size = (int)(diagonalLength / 2); // Increase the size
                // The same family and size are used for measuring and for the shape, so the fit
                // test matches what is drawn.
                var font = new System.Drawing.Font(annotation.FontFamily, (float)(diagonalLength / 2));
                var currentSize = font.Size;
                SizeF stringSize = new SizeF();
                using (var bitmap = new Bitmap(1, 1))
                using (Graphics graph = Graphics.FromImage(bitmap))
                {
                    stringSize = graph.MeasureString(annotation.Text, font);
                    while (stringSize.Width > shape.Width) // resize the text until the width of it is limited to the shape depth.
                    {
                        currentSize--;
                        font.Dispose();
                        font = new System.Drawing.Font(annotation.FontFamily, currentSize);
                        stringSize = graph.MeasureString(annotation.Text, font);
                        shape.TextOptions.Size = (int)currentSize;
                        if (currentSize < 10) // If current shape length if lesser than 10 then we don't need to resize again
                            break;
                    }
                }
                // The loop disposes each replaced font, so only the last one is disposed here.
                font.Dispose();
            }

            // Alignment runs after sizing and rotation, so it receives the shape in its final
            // form.
            ImageAnnotationHelpers.AlignWatermark(shape, annotation, workbook);
            ImageAnnotationHelpers.AddCommentAt(worksheet, shape.UpperLeftRow, shape.UpperLeftColumn, annotation);
        }
    }

    /// <summary>
    /// Draws no shape and only adds a comment to the cell under the position. If no cell is found,
    /// nothing is added and no state is stored.
    /// </summary>
    private void AnnotatePoint(Workbook workbook, PointAnnotation annotation)
    {
        int page = ImageAnnotationHelpers.GetValueOrZero(annotation.PageNumber);
        var worksheet = workbook.Worksheets[page];

        var cell = ImageAnnotationHelpers.GetCellAtPosition(worksheet, annotation.Box.X, annotation.Box.Y);
        if (cell != null)
        {
            ImageAnnotationHelpers.AddCommentForCell(worksheet, cell, annotation);
            // A fresh array replaces any earlier state, holding just this one cell.
            annotation.StateBeforeAnnotation = new[] { new CellDefaultState(cell) };
        }
    }

    /// <summary>
    /// Negative coordinates are clamped to 0 by replacing Box on the annotation itself, so the
    /// caller sees the change. Width and height are kept, so the far end moves: X=-20 with width
    /// 100 ends at 100 instead of 80.
    /// </summary>
    private void AnnotateArrow(Workbook ofDocument, ArrowAnnotation oAnnotation)
    {
        int page = ImageAnnotationHelpers.GetValueOrZero(oAnnotation.PageNumber);
        Worksheet oSheet = ofDocument.Worksheets[page];
        if (oAnnotation.Box.Y < 0)
        {
            oAnnotation.Box = new GalnoRas.Annotation.Models.Rectangle(oAnnotation.Box.X, 0, oAnnotation.Box.Width, oAnnotation.Box.Height);
        }
        if (oAnnotation.Box.X < 0)
        {
            oAnnotation.Box = new GalnoRas.Annotation.Models.Rectangle(0, oAnnotation.Box.Y, oAnnotation.Box.Width, oAnnotation.Box.Height);
        }
        // The casts truncate fractional coordinates toward zero before the line is built.
        var rect = new System.Drawing.Rectangle((int)oAnnotation.Box.X, (int)oAnnotation.Box.Y, (int)oAnnotation.Box.Width, (int)oAnnotation.Box.Height);
        var line = ImageAnnotationHelpers.AddLineShape(oSheet, rect, oAnnotation.PenWidth, oAnnotation.PenColor, oAnnotation.Opacity);
        line.Line.EndArrowheadStyle = Drawing.MsoArrowheadStyle.ArrowheadTriangle;
        line.Name = "sh_" + oAnnotation.Id;

        ImageAnnotationHelpers.ApplyDashStyle(line, oAnnotation.PenStyle);
        ImageAnnotationHelpers.AddCommentAt(oSheet, line.UpperLeftRow, line.UpperLeftColumn, oAnnotation);
    }

    /// <summary>
    /// Clamps negative coordinates exactly as AnnotateArrow does, then draws the line and a
    /// separate rotated text label that shows its length.
    /// </summary>
    private void AnnotateDistance(Workbook ofDocument, DistanceAnnotation oAnnotation)
    {
        int page = ImageAnnotationHelpers.GetValueOrZero(oAnnotation.PageNumber);
        var oSheet = ofDocument.Worksheets[page];

        if (oAnnotation.Box.Y < 0)
        {
            oAnnotation.Box = new GalnoRas.Annotation.Models.Rectangle(oAnnotation.Box.X, 0, oAnnotation.Box.Width, oAnnotation.Box.Height);
        }
        if (oAnnotation.Box.X < 0)
        {
            oAnnotation.Box = new GalnoRas.Annotation.Models.Rectangle(0, oAnnotation.Box.Y, oAnnotation.Box.Width, oAnnotation.Box.Height);
        }

        var rect = new System.Drawing.Rectangle((int)oAnnotation.Box.X, (int)oAnnotation.Box.Y, (int)oAnnotation.Box.Width, (int)oAnnotation.Box.Height);
        var line = ImageAnnotationHelpers.AddLineShape(oSheet, rect, oAnnotation.PenWidth, oAnnotation.PenColor, oAnnotation.Opacity);
        if (oAnnotation.Type == AnnotationType.Distance)
        {
            // With arrowheads at both ends, the line reads as a measurement span.
            line.Line.BeginArrowheadStyle = Drawing.MsoArrowheadStyle.ArrowheadTriangle;
        }
        line.Line.EndArrowheadStyle = Drawing.MsoArrowheadStyle.ArrowheadTriangle;
        line.Name = "sh_" + oAnnotation.Id;

        //measure length only in px
        var sheetPosition = ImageAnnotationHelpers.CalculateAngle(new PointF(oAnnotation.Box.X, oAnnotation.Box.Y), new PointF(oAnnotation.Box.X + oAnnotation.Box.Width, oAnnotation.Box.Y + oAnnotation.Box.Height));

        // The label text is the Euclidean length of the box diagonal, rounded to a whole pixel:
        // width 30 and height 40 give "50 px". It shares the line's id, so the label and the line
        // both get the same "sh_" name.
        var oTextAnnotation = new TextFieldAnnotation
        {
            FontFamily = "Arial",
            Id = oAnnotation.Id,
            PageNumber = oAnnotation.PageNumber,
            Box = oAnnotation.Box,
            Type = AnnotationType.TextField,
            Text = $"{Math.Round(Math.Sqrt(Math.Pow(oAnnotation.Box.X - (oAnnotation.Box.X + oAnnotation.Box.Width), 2) + Math.Pow(oAnnotation.Box.Y - (oAnnotation.Box.Y + oAnnotation.Box.Height), 2)))} px",
            Opacity = oAnnotation.Opacity,
            FontColor = oAnnotation.PenColor
        };

        // A null pen width adds no extra margin to the label.
        double distanceLineWidth = 0;
        if (oAnnotation.PenWidth != null)
        {
            distanceLineWidth = (double)oAnnotation.PenWidth;
        }
        // The angle from CalculateAngle becomes the label's rotation.
        AnnotateTextField(ofDocument, oTextAnnotation, true, sheetPosition, distanceLineWidth);

        ImageAnnotationHelpers.ApplyDashStyle(line, oAnnotation.PenStyle);
        ImageAnnotationHelpers.AddCommentAt(oSheet, line.UpperLeftRow, line.UpperLeftColumn, oAnnotation);
    }

    /// <summary>
    /// Unlike HighlightCells, every matched cell is processed, including empty ones. Each gets a
    /// hyperlink, a comment and the annotation style, and StateBeforeAnnotation is always replaced,
    /// even with an empty array.
    /// </summary>
    private void AnnotateLink(Workbook ofDocument, LinkAnnotation oAnnotation)
    {
        var oSheet = ofDocument.Worksheets[ImageAnnotationHelpers.GetValueOrZero(oAnnotation.PageNumber)];

        var lstPoints = (oAnnotation as IPoints)?.Points;
        List<Cell> matchedCells;
        List<RectangleF> grips = new List<RectangleF>();
        var mStatesBeforeAnnotation = new List<CellDefaultState>();
        lstPoints = PointGeometry.SortQuadPoints(lstPoints);

        for (int i = 0; i < lstPoints.Count; i = i + 4)
        {
            var rec = new RectangleF(lstPoints[i].X, lstPoints[i].Y, lstPoints[i + 2].X - lstPoints[i].X, lstPoints[i + 1].Y - lstPoints[i].Y);
            grips.Add(rec);
        }

        matchedCells = new List<Cell>();
        foreach (var point in grips)
        {
            //get cells location, which are included in cell mask rectangles 
            var matchedCell = ImageAnnotationHelpers.FindCellsInRect(oSheet, point);
            foreach (var cell in matchedCell)
            {
                if (!matchedCells.Contains(cell))
                {
                    matchedCells.Add(cell);
                }
            }
        }

        foreach (var cell in matchedCells)
        {
            mStatesBeforeAnnotation.Add(new CellDefaultState(cell));
            // Each hyperlink covers one row and one column at the named cell.
            oSheet.Hyperlinks.Add(cell.Name, 1, 1, oAnnotation.Url);
            ImageAnnotationHelpers.AddCommentForCell(oSheet, cell, oAnnotation);
            ImageAnnotationHelpers.ApplyAnnotationStyle(oSheet, cell, (oAnnotation));
        }

        // The states are taken before the hyperlink and style are applied, so they reflect the
        // cells as they were.
        oAnnotation.StateBeforeAnnotation = mStatesBeforeAnnotation.ToArray();
    }

    /// <summary>
    /// Parses the SVG path into points, rescales them for some sheets, draws one line per
    /// consecutive pair of points, and groups the lines into a single shape.
    /// </summary>
    private void AnnotatePolyline(Workbook ofDocument, PolylineAnnotation oAnnotation)
    {
        int page = ImageAnnotationHelpers.GetValueOrZero(oAnnotation.PageNumber);
        var oSheet = ofDocument.Worksheets[page];

        var points = SvgPathParser.ParsePoints(oAnnotation.SvgPath).ToArray();

        // Sheets after the first whose index is not in StyleMaps.GetIndices() have their points
        // scaled from the first sheet's size to this sheet's size.
        if (page > 0)
        {
            if (!StyleMaps.GetIndices().Contains(page))
            {
                var internalDelta = ImageAnnotationHelpers.GetSheetSizeInches(ofDocument.Worksheets[0]);
                var externalDelta = ImageAnnotationHelpers.GetSheetSizeInches(oSheet);

                // If this sheet reports a zero width or height, the points are left unscaled.
                if (externalDelta.X != 0)
                {
                    if (externalDelta.Y != 0)
                    {
                        for (int k = 0; k < points.Length; k++)
                        {
                            points[k] = ImageAnnotationHelpers.ScalePoint(points[k], internalDelta, externalDelta);
                        }
                    }
                }
            }
        }

        // N points give N-1 segments, so 4 points give 3 line shapes.
        var line = new Drawing.Shape[points.Length - 1];
        for (int i = 0; i < points.Length - 1; i++)
        {
            // Each end is truncated before subtracting, so x values of 1.7 and 4.2 become 1 and 4,
            // giving a width of 3.
            var rect = new System.Drawing.Rectangle((int)points[i].X, (int)points[i].Y, (int)points[i + 1].X - (int)points[i].X, (int)points[i + 1].Y - (int)points[i].Y);
            line[i] = ImageAnnotationHelpers.AddLineShape(oSheet, rect, oAnnotation.PenWidth, oAnnotation.PenColor, oAnnotation.Opacity);
            line[i].Line.CapType = Drawing.LineCapType.Round;
            ImageAnnotationHelpers.ApplyDashStyle(line[i], oAnnotation.PenStyle);

        }

        // Grouping makes the polyline a single shape that carries the name and the comment; the
        // individual segments are left unnamed.
        var group = oSheet.Shapes.Group(line);
        group.Line.CapType = Drawing.LineCapType.Round;
        group.Placement = Drawing.PlacementType.FreeFloating;
        group.Name = "sh_" + oAnnotation.Id;

        ImageAnnotationHelpers.AddCommentAt(oSheet, group.UpperLeftRow, group.UpperLeftColumn, oAnnotation);
    }
}
