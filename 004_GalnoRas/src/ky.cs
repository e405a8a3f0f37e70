/*
 * Turns image annotations into Excel worksheet content through Aspose.Cells. Pixel positions are
 * mapped to cells using the sheet's real column widths and row heights, with a fixed grid of 64 by
 * 20 pixels past the used range or on an empty sheet. The resolved cell then anchors comments,
 * line shapes and redaction rectangles, or receives style changes for highlight, strikeout,
 * underline, link and replacement annotations. Comment text is built by appending author, date and
 * message, then replaying recorded bold ranges over the note. The file also holds an HTML sup
 * element node, a collection of raw metadata property descriptors, and a UnitScale class whose
 * work is handed to ResourceLoader5's invoker.
 */
#region Used namespaces

using System;
using System.Collections.Generic;
using System.Globalization;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Options;
using AnnotationPoint = GalnoRas.Annotation.Models.Point;
using Color = System.Drawing.Color;
using Comment = Aspose.Cells.Comment;
using HorizontalAlignment = GalnoRas.Annotation.Models.HorizontalAlignment;
using MetadataPropertyType = GalnoRas.Metadata.Common.MetadataPropertyType;
using PenStyle = GalnoRas.Annotation.Models.PenStyle;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;
using PropertyAccessLevels = GalnoRas.Metadata.Common.PropertyAccessLevels;
using PropertyDescriptor = GalnoRas.Metadata.Common.PropertyDescriptor;
using PropertyTag = GalnoRas.Metadata.Tagging.PropertyTag;
using RawTagType = GalnoRas.Metadata.Formats.Raw.RawTagType;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;
using Reply = GalnoRas.Annotation.Models.Reply;
using Shape = Aspose.Cells.Drawing.Shape;
using Size = System.Drawing.Size;
using Style = Aspose.Cells.Style;
using VerticalAlignment = GalnoRas.Annotation.Models.VerticalAlignment;
#endregion

internal sealed class ImageAnnotationHelpers {
    /// <summary>
    /// The fixed en-US culture keeps the comment timestamps the same whatever the current thread
    /// culture is.
    /// </summary>
    private static readonly CultureInfo EnglishCulture = new CultureInfo("en-US");

    /// <summary>
    /// Gets the column by left.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="startIndex">The index of the first column.</param>
    /// <returns>System.Int32.</returns>
    public static int GetBucketIndex64(double x, int startIndex) {
        // Steps through 64-pixel buckets starting at offset 0 and returns startIndex plus the
        // number of buckets passed. For example, x = 130 with startIndex 0 skips [0,64] and
        // [64,128] and matches [128,192], giving 2. Bucket ends are inclusive, so x = 64 falls in
        // the first bucket. A negative x never enters the loop and returns -1.
        var result = -1;
        double offset = 0;
        while (offset <= x) {
            if (x >= offset && x <= (offset + 64)) {
                result = startIndex;
                break;
            }
            offset += 64;
            startIndex++;
        }
        return result;
    }

    /// <summary>
    /// Gets the row by top.
    /// </summary>
    /// <param name="y">The y.</param>
    /// <param name="startIndex">The index of the first row.</param>
    /// <returns>System.Int32.</returns>
    public static int GetBucketIndex20(double y, int startIndex) {

        // This works the same way as GetBucketIndex64 but uses 20-pixel buckets. For example, y =
        // 45 skips [0,20] and [20,40] and matches [40,60], giving startIndex + 2.
        var result = -1;
        double offset = 0d;
        while (offset <= y) {
            if (y >= offset && y <= offset + 20d) {
                result = startIndex;
                break;
            }
            offset += 20;
            startIndex++;
        }
        return result;
    }

    /// <summary>
    /// Gets the column by left.
    /// </summary>
    /// <param name="cells">The cells.</param>
    /// <param name="CellsMaxColumn">The column count.</param>
    /// <param name="x">The x.</param>
    /// <returns>System.Int32.</returns>
    public static int FindColumnAt(Cells cells, int CellsMaxColumn, double x) {

        // Adds real pixel widths from left to right, and the first column whose closed range holds
        // x wins. A boundary x therefore belongs to the left column. For example, widths 64 and
        // 100 with x = 150 give column 1, whose range is [64,164]. With zero columns the loop
        // never runs and the result is -1.
        double offset = 0;
        int index = -1;
        for (int i = 0; i < CellsMaxColumn; i++) {
            int l = cells.GetColumnWidthPixel(i);
            if (x >= offset && x <= (offset + l)) {
                index = i;
                break;
            }
            // When x lies past every used column, the index falls back to the fixed 64-pixel grid.
            // The last column's index is used as the start and the grid is measured again from
            // offset 0.
            if (i == CellsMaxColumn - 1 && index == -1)
                index = GetBucketIndex64(x, i);
            offset += l;
        }
        return index;
    }

    /// <summary>
    /// Gets the row by top.
    /// </summary>
    /// <param name="cells">The cells.</param>
    /// <param name="CellsMaxRow">The row count.</param>
    /// <param name="y">The y.</param>
    /// <returns>System.Int32.</returns>
    public static int FindRowAt(Cells cells, int CellsMaxRow, double y) {
        // This mirrors FindColumnAt for rows, using real pixel heights and falling back to the
        // 20-pixel grid after the last used row.
        double offset = 0;
        int index = -1;
        for (int i = 0; i < CellsMaxRow; i++) {
            int h = cells.GetRowHeightPixel(i);
            if (y >= offset && y <= offset + h) {
                index = i;
                break;
            }
            if (i == CellsMaxRow - 1 && index == -1)
                index = GetBucketIndex20(y, i);
            offset += h;
        }
        return index;
    }

    /// <summary>
    /// Cellses the by position.
    /// </summary>
    /// <param name="cells">The cells.</param>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns>Cell.</returns>
    public static Cell GetCellAtPoint(Cells cells, double x, double y) {
        // MaxColumn and MaxRow are zero-based last indices, so one is added to each to get the
        // counts the search loops expect.
        int CellsMaxColumn = cells.MaxColumn + 1;
        int CellsMaxRow = cells.MaxRow + 1;
        int col = FindColumnAt(cells, CellsMaxColumn, x);
        int row = FindRowAt(cells, CellsMaxRow, y);

        // If either index is -1, for example for a negative coordinate, the top-left cell is
        // returned instead of null.
        if (col >= 0 && row >= 0)
            return cells[row, col];
        return cells[0, 0];
    }

    /// <summary>
    /// Cellses the by position2.
    /// </summary>
    /// <param name="cells">The cells.</param>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns>Cell.</returns>
    public static Cell GetCellByOffset(Cells cells, double x, double y) {
        // This path runs only when the sheet has no cell data, so every column is taken as 64
        // pixels wide and every row as 20 pixels high. A negative coordinate gives null here.
        int col = GetBucketIndex64(x, 0);
        int row = GetBucketIndex20(y, 0);

        if (col >= 0 && row >= 0)
            return cells[row, col];
        return null;
    }

    /// <summary>
    /// Cellses the by position.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns>Cell.</returns>
    public static Cell GetCellAtPosition(Worksheet worksheet, double x, double y) {
        // MaxColumn and MaxRow both being -1 means the sheet has no used cells, so the fixed grid
        // is used. Otherwise the real column widths and row heights are used.
        Cells cells = worksheet.Cells;

        // if sheet contains only cells graph
        if (cells.MaxColumn == -1 && cells.MaxRow == -1)
            return GetCellByOffset(cells, x, y);
        // sheet contains normal cells
        return GetCellAtPoint(cells, x, y);
    }

    /// <summary>
    /// Sets the cell comment.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="point">The point.</param>
    /// <param name="comment">The comment.</param>
    public static void AddCommentForCell(Worksheet worksheet, Cell point, AnnotationBase comment) {
        AddCommentAt(worksheet, point.Row, point.Column, comment);
    }

    /// <summary>
    /// Sets the cell comment.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="row">The row.</param>
    /// <param name="column">The column.</param>
    /// <param name="comment">The comment.</param>
    public static void AddCommentAt(Worksheet worksheet, int row, int column, AnnotationBase comment) {
        // Comments.Add returns the position of the new comment, and that position is used to fetch
        // the comment and fill it.
        int index = worksheet.Comments.Add(row, column);
        FillCommentText(worksheet.Comments[index], comment);
    }

    /// <summary>
    /// Sets the cell comment.
    /// </summary>
    /// <param name="commentObject">The comment object.</param>
    /// <param name="comment">The comment.</param>
    public static void FillCommentText(Comment commentObject, AnnotationBase comment) {
        // Each entry in l records a start, a length and a bold flag for a run of the note. The
        // list is replayed at the end so that the existing text and the appended text keep their
        // bold state.
        Reply iReply = null;
        var l = new List<SizeInfo>();

        // Defaults and the author are set only the first time, while the note is still empty.
        // Later calls on the same comment just append more text.
        if (string.IsNullOrEmpty(commentObject.Note)) {
            commentObject.Note = "";
            commentObject.AutoSize = true;
            //make normal text
            commentObject.Font.IsBold = false;
            //set user name
            if (comment.User != null)
                commentObject.Author = string.IsNullOrEmpty(comment.User.Name) ? "Guest" : comment.User.Name;
        }
        // Existing formatting runs are captured before the clearing pass below, so their bold
        // state can be restored afterwards.
        foreach (var setting in commentObject.GetRichFormattings())
            l.Add(new SizeInfo(setting.StartIndex, setting.Length, setting.TextOptions.IsBold));

        // When replies exist, one block is appended per reply and the annotation's own message is
        // skipped. Otherwise a single block is written for the annotation itself. Each block is
        // the sender, the date and a newline, then the message and a newline.
        if (comment.Replies != null && comment.Replies.Count > 0) {
            foreach (var r in comment.Replies) {
                iReply = r;
                string sender = "";
                if (iReply.User != null) {
                    // An empty user name becomes "Guest". A null user gives an empty sender, which
                    // makes a bold range of length zero.
                    sender = (string.IsNullOrEmpty(iReply.User.Name) ? "Guest" : iReply.User.Name) + " ";
                }                    
                var answerDate = iReply.RepliedOn.ToString(EnglishCulture) + "\n";
                var text = string.IsNullOrEmpty(iReply.Comment) ? string.Empty : iReply.Comment + "\n";
                // The offset is taken before appending so the recorded ranges point into the new
                // text. For example, with an empty note and sender "Ann ", the range (0,4) is bold
                // and the date and message that follow are not.
                var offset = commentObject.Note.Length;
                commentObject.Note += sender + answerDate + text;
                l.Add(new SizeInfo(offset, sender.Length, true));
                l.Add(new SizeInfo(offset + sender.Length, answerDate.Length + text.Length, false));                    
            }
        }
        else {
            var sender = String.Empty;
            if (comment.User != null) {
                sender = (string.IsNullOrEmpty(comment.User.Name) ? "Guest" : comment.User.Name) + " ";
            }
            var addedDate = comment.CreatedOn.ToString(EnglishCulture) + "\n";
            var text = string.IsNullOrEmpty(comment.Message) ? String.Empty : comment.Message + "\n";
            var offset = commentObject.Note.Length;
            commentObject.Note += sender + addedDate + text;
            l.Add(new SizeInfo(offset, sender.Length, true));
            l.Add(new SizeInfo(offset + sender.Length, addedDate.Length + text.Length, false));
        }

        // Bold is cleared on every run before the recorded ranges are applied in list order. Where
        // ranges overlap, the later entry decides.
        foreach (var setting in commentObject.GetRichFormattings())
            setting.Font.IsBold = false;

        foreach (var annotation in l)
        {
            // Characters takes a start index and a length, and selects that span of the note so
            // its font can be set.
            commentObject.Characters(annotation.GetWidth(), annotation.GetHeight()).Font.IsBold = annotation.IsCompact();
        }

    }

    /// <summary>
    /// Draws the line.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="rect">The line bounds.</param>
    /// <param name="width">The width.</param>
    /// <param name="lineColor">The color.</param>
    /// <param name="lineOpacity">The opacity.</param>
    /// <returns>LineShape.</returns>
    public static LineShape AddLineShape(Worksheet worksheet, Rectangle rect, byte? width, int? lineColor, double? lineOpacity) {
        // A negative width or height is made positive by moving the origin to the opposite corner
        // and setting a flip flag, which keeps the drawn direction. For example, X = 100 and Width
        // = -40 become X = 60 and Width = 40, flipped horizontally.
        var isHFlip = false;
        var isVFlip = false;
        if (rect.Width < 0) {
            rect.X += rect.Width;
            rect.Width = -rect.Width;
            isHFlip = true;
        }
        if (rect.Height < 0) {
            rect.Y += rect.Height;
            rect.Height = -rect.Height;
            isVFlip = true;
        }

        // The top-left corner picks the anchor cell. Subtracting that cell's pixel origin turns
        // the absolute position into offsets inside the cell, which AddLine expects along with
        // row, column, height and width.
        Cell startPoint = GetCellAtPosition(worksheet, rect.X, rect.Y);
        Point cellStart = GetCellPixelOrigin(startPoint);
        var line = worksheet.Shapes.AddLine(startPoint.Row, rect.Y - cellStart.Y, startPoint.Column, rect.X - cellStart.X, rect.Height, rect.Width);
        // MoveAndSize makes the line follow the cells when their rows or columns are moved or
        // resized.
        line.Placement = PlacementType.MoveAndSize;
        line.IsFlippedHorizontally = isHFlip;
        line.IsFlippedVertically = isVFlip;
        line.Line.SolidFill.Color = lineColor == null ? StyleMaps.DefaultForeColor : Color.FromArgb(lineColor.Value);
        // Transparency is the inverse of opacity, so an opacity of 0.8 gives 0.2. With no opacity
        // the line is half transparent.
        line.Line.Transparency = lineOpacity == null ? 0.5 : 1 - (double)lineOpacity;
        if (width != null) {
            line.Line.Weight = (double)(width.Value);
        }

        return line;
    }

    /// <summary>
    /// Gets the cell origin.
    /// </summary>
    /// <param name="cell">The cell.</param>
    /// <returns>Point.</returns>
    public static Point GetCellPixelOrigin(Cell cell) {
        // Sums the pixel widths of all columns to the left and the pixel heights of all rows above
        // the cell. For example, column 2 with earlier widths 64 and 80 gives x = 144. The cost
        // grows with the cell's index.
        Cells cells = cell.Worksheet.Cells;
        int x = 0;
        int y = 0;
        for (int i = 0; i < cell.Column; i++)
            x += cells.GetColumnWidthPixel(i);
        for (int j = 0; j < cell.Row; j++)
            y += cells.GetRowHeightPixel(j);
        return new Point(x, y);
    }

    /// <summary>
    /// Gets the last cell point
    /// </summary>   
    /// <param name="worksheet">The worksheet.</param>
    /// <returns>Point.</returns>
    public static AnnotationPoint GetSheetSizeInches(Worksheet worksheet) {
        // Adds the inch sizes of every used column and row. An empty sheet gives (0,0).
        Cells cells = worksheet.Cells;
        int CellsMaxColumn = cells.MaxColumn + 1;
        int CellsMaxRow = cells.MaxRow + 1;

        double x = 0;
        double y = 0;

        for (int i = 0; i < CellsMaxColumn; i++)
            x += cells.GetColumnWidthInch(i);
        for (int j = 0; j < CellsMaxRow; j++)
            y += cells.GetRowHeightInch(j);
        return new AnnotationPoint((float)x, (float)y);
    }

    /// <summary>
    /// Applies the fill and line settings to the shape.
    /// </summary>
    /// <param name="shape">The shape.</param>
    /// <param name="area">The fill and line settings.</param>
    public static void ApplyLineStyle(Shape shape, OptionalValues area) {
        // The optional int A is the fill colour, int B the line colour, the double is an opacity
        // shared by both, and the byte is the line weight. A missing fill colour removes the fill,
        // and a missing line colour falls back to StyleMaps.DefaultBackColor.
        var color = area.GetOptionalIntA();
        if (color != null) {
            shape.Fill.SolidFill.Color = Color.FromArgb(color.Value);
            shape.Fill.SolidFill.Transparency = area.GetOptionalDouble() == null ? 0.5 : 1 - area.GetOptionalDouble().Value;
        } else {
            shape.Fill.FillType = FillType.None;
        }

        color = area.GetOptionalIntB();
        if (color != null) {
            shape.Line.SolidFill.Color = Color.FromArgb(color.Value);
            shape.Line.SolidFill.Transparency = area.GetOptionalDouble() == null ? 0.5 : 1 - area.GetOptionalDouble().Value;
        } else {
            shape.Line.SolidFill.Color = StyleMaps.DefaultBackColor;
        }

        if (area.GetOptionalByte() != null) {
            shape.Line.Weight = (double)area.GetOptionalByte().Value;
        }
    }

    /// <summary>
    /// Aligns the watermark shape on the worksheet.
    /// </summary>
    /// <param name="shape">The shape.</param>
    /// <param name="watermark">The watermark.</param>
    /// <param name="wb">The workbook.</param>
    public static void AlignWatermark(Shape shape, WatermarkAnnotation watermark, Workbook wb) {
        // The sheet size comes from StyleMaps.GetSize(). Centering uses (size - box) / 2; for
        // example, width 800 with a 200-wide box gives X = 300. Any alignment value not listed
        // leaves the shape's position unchanged.
        switch (watermark.HorizontalAlignment) {
            case HorizontalAlignment.Left:
                shape.X = 0;
                break;
            case HorizontalAlignment.Center:
                Size worksheetSize = StyleMaps.GetSize();
                shape.X = (int)(worksheetSize.Width - watermark.Box.Width) / 2;
                break;
            case HorizontalAlignment.Right:
                Size size = StyleMaps.GetSize();
                shape.X = (int)(size.Width - watermark.Box.Width);
                break;
        }

        switch (watermark.VerticalAlignment) {
            case VerticalAlignment.Top:
                shape.Y = 0;
                break;
            case VerticalAlignment.Center:
                Size worksheetSize = StyleMaps.GetSize();
                shape.Y = (int)(worksheetSize.Height - watermark.Box.Height)/2;
                break;
            case VerticalAlignment.Bottom:
                Size size = StyleMaps.GetSize();
                shape.Y = (int)(size.Height - watermark.Box.Height);
                break;
        }
    }

    /// <summary>
    /// Calculates the angle in degrees of the line from start to end.
    /// </summary>
    /// <param name="start">The start point.</param>
    /// <param name="end">The end point.</param>
    /// <returns>System.Double.</returns>
    public static double CalculateAngle(PointF start, PointF end) {
        // Atan2 is applied to the reversed vector (start minus end), which adds 180 degrees.
        // Subtracting 180 and wrapping negatives gives a result in [0,360). For example, end
        // (10,0) from (0,0) gives 0, and end (0,10) gives -90 - 180 + 360 = 90.
        var angle = Math.Atan2((double)(start.Y - end.Y), (double)(start.X - end.X)) / (Math.PI) * 180.0;
        angle = angle - 180;
        return angle < 0 ? angle + 360.0 : angle;
    }
    /// <summary>
    /// Gets the cells covered by the rectangle.
    /// </summary>
    /// <param name="worksheet">Worksheet</param>
    /// <param name="rect">Rectangle</param>
    /// <returns>List of cells covered by the rectangle.</returns>       
    public static List<Cell> FindCellsInRect(Worksheet worksheet, RectangleF rect) {
        // Walks every used cell in column-major order and builds each cell's pixel rectangle from
        // running width and height totals. Cells that pass IsMostlyOverlapping are kept. The work
        // is columns times rows.
        var cells = new List<Cell>();
        int CellsMaxColumn, CellsMaxRow;
        float w, h;
        var _cells = worksheet.Cells;
        int colWidth, rowHeight;
        CellsMaxColumn = _cells.MaxColumn + 1;
        CellsMaxRow = _cells.MaxRow + 1;
        w = 0f;
        for (int i = 0; i < CellsMaxColumn; i++) {
            colWidth = _cells.GetColumnWidthPixel(i);

            // The row offset is reset for each column, so h is always the top of row j.
            h = 0f;
            for (int j = 0; j < CellsMaxRow; j++) {
                rowHeight = _cells.GetRowHeightPixel(j);

                if (IsMostlyOverlapping(new RectangleF(w, h, colWidth, rowHeight), rect)) {
                    cells.Add(_cells[j, i]);
                }
                h += rowHeight;
            }

            w += colWidth;

        }
        return cells;
    }

    /// <summary>
    /// Determines if coordinates of the given first rectangle are covered by second rectangle.
    /// </summary>
    /// <param name="a">First Rectangle</param>
    /// <param name="b">Second Rectangle</param>
    /// <returns>True if coordinates of the first rectangle are covered by second rectangle; otherwise, False.</returns>
    public static bool IsMostlyOverlapping(RectangleF a, RectangleF b) {
        // Intersect replaces the copy with the overlap, or with an empty rectangle when there is
        // none. The result is true when the overlap is more than 60% of either rectangle. For
        // example, a 64x20 cell (1280) covered 40x20 (800) passes, because 800 is more than 768. A
        // small rectangle lying wholly inside a large cell also passes.
        var intersection = new RectangleF(a.Location, a.Size);
        intersection.Intersect(b);
        float intersectionArea = intersection.Width * intersection.Height;
        float aArea = a.Width * a.Height;
        float bArea = b.Width * b.Height;

        if (intersectionArea > aArea * 0.6 || intersectionArea > bArea * 0.6)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Scales the point by the ratio of the image width to the page width.
    /// </summary>
    /// <param name="point">Point</param>
    /// <param name="pageSize">Page Size</param>
    /// <param name="imageSize">Image Size</param>
    /// <returns>Converted point</returns>
    public static AnnotationPoint ScalePoint(AnnotationPoint point, AnnotationPoint pageSize, AnnotationPoint imageSize) {
        // One ratio taken from the widths scales both axes, so the aspect ratio is kept. For
        // example, a page width of 600 and an image width of 1200 map (10,20) to (20,40).
        double ratio = imageSize.X / pageSize.X;
        return new AnnotationPoint((float)(point.X * ratio), (float)(point.Y * ratio));
    }

    /// <summary>
    /// A null style leaves the shape's current dash style. Otherwise StyleMaps.DashStyles gives the
    /// matching dash style for the pen style.
    /// </summary>
    public static void ApplyDashStyle(Shape line, PenStyle? lineStyle) {
        if (lineStyle != null)
            line.Line.DashStyle = StyleMaps.DashStyles[lineStyle.Value];
    }

    public static int GetValueOrZero(int? nullableInt) {
        return nullableInt ?? 0;
    }

    public static void ApplyAnnotationStyle(Worksheet worksheet, Cell point, AnnotationBase comment) {
        // The style is read once, changed by the type-specific branch and the colour steps below,
        // and written back with SetStyle at the end.
        var style = point.GetStyle();

        switch (comment.Type)
        {
            case AnnotationType.Link:
                ApplyTextStyle(point, style, comment);
                break;
            case AnnotationType.TextHighlight:
                ApplyTextStyle(point, style, comment);
                style.Pattern = BackgroundType.Solid;
                break;
            case AnnotationType.TextRedaction:
                // The redaction rectangle spans the row's full pixel height and the text width,
                // plus a fifth of the text height as padding. For example, a height of 15 adds 3.
                // Its name is built from the annotation Id.
                var height = point.GetHeightOfValue();
                var cellHeight = worksheet.Cells.GetRowHeightPixel(point.Row);
                var width = point.GetWidthOfValue() + (height / 5);

                var redactColor = worksheet.Shapes.AddRectangle(point.Row, 0, point.Column, 0, cellHeight, width);
                var ra = (TextRedactionAnnotation)comment;
                redactColor.Name = "sh_" + comment.Id;
                // The fill uses the annotation's font colour and is black when none is set. The
                // outline is always black.
                redactColor.Fill.SolidFill.Color = ra.FontColor == null ? Color.Black : Color.FromArgb(ra.FontColor.Value);
                redactColor.Line.SolidFill.Color = Color.Black;
                break;
            case AnnotationType.TextStrikeout:
                ApplyTextStyle(point, style, comment);
                break;
            case AnnotationType.TextUnderline:
                ApplyTextStyle(point, style, comment);
                break;
            case AnnotationType.TextReplacement:
                var t = (ReplacementAnnotation)comment;
                ApplyTextStyle(point, style, comment);
                // A missing font size defaults to 12, and a fractional size is truncated by the
                // int cast.
                style.Font.Size = (int)(t.FontSize ?? 12);
                point.Value = t.TextToReplace;
                style.Pattern = BackgroundType.Solid;
                break;
        }

        // Font and background colours are applied to any annotation that implements the matching
        // interface, after the type-specific branch. They therefore override colours set above.
        var commentFC = comment as IFontColor;
        if (commentFC != null)
            ApplyFontColor(style, commentFC.FontColor);

        var commentBC = comment as IBackgroundColor;
        if (commentBC != null)
            ApplyBackColor(style, commentBC.BackgroundColor);

        point.SetStyle(style);
    }

    public static void ApplyFontColor(Style style, int? color) {
        if (color != null) {
            style.Font.Color = Color.FromArgb(color.Value);
        }
    }

    public static void ApplyBackColor(Style style, int? color) {
        if (color != null) {
            style.ForegroundColor = Color.FromArgb(color.Value);
        }
    }

    public static void ApplyTextStyle(Cell point, Style style, AnnotationBase comment) {
        // The flags are set on the cell style and again on each rich-text run below. Runs returned
        // by GetCharacters carry their own font settings.
        if (comment.Type == AnnotationType.TextStrikeout) {
            style.Font.IsStrikeout = true;
        }

        if (comment.Type == AnnotationType.TextUnderline) {
            style.Font.Underline = FontUnderlineType.Single;
        }

        // A null result means the cell has no rich-text runs, so only the cell style is changed.
        // Otherwise the edited runs are written back with SetCharacters.
        var charactersSetting = point.GetCharacters();
        if (charactersSetting != null)
        {
            foreach (FontSetting fontSetting in charactersSetting)
            {
                if (comment.Type == AnnotationType.TextStrikeout) {
                    fontSetting.Font.IsStrikeout = true;
                }

                if (comment.Type == AnnotationType.TextUnderline) {
                    fontSetting.Font.Underline = FontUnderlineType.Single;
                }
                var fc = comment as IFontColor;

                ApplyCharacterFontColor(fontSetting, fc.FontColor);
            }
            point.SetCharacters(charactersSetting);
        }
    }

    public static void ApplyCharacterFontColor(FontSetting fontSetting, int? fontColor) {
        if (fontColor != null) {
            fontSetting.Font.Color = Color.FromArgb(fontColor.Value);
        }
    }
}

/// <summary>
/// Tag SUP.
/// </summary>
internal sealed class SupElement : ElementNode4 {
    /// <summary>
    /// The tag name.
    /// </summary>
    public const string TagName = "sup";

    /// <summary>
    /// Gets the tag name.
    /// </summary>
    public override string GetName2() {
        // Returns the constant tag name used to match this element.
        return TagName;
    }

    /// <summary>
    /// Gets the tag content model.
    /// </summary>
    public override ContentCategories CreateWriter() {
        // Reports that the element is both flow and phrasing content.
        return ContentCategories.Flow | ContentCategories.Phrasing;
    }

    /// <summary>
    /// Gets tag content model limited to descendants.
    /// </summary>
    protected internal override ContentCategories GetContentCategory() {
        // Descendants are limited to phrasing content.
        return ContentCategories.Phrasing;
    }

    /// <summary>
    /// Ensures current tag can contain required child tag (according to HTML).
    /// </summary>
    /// <param name="childTag">Possible child tag.</param>
    protected internal override void AddChild(IStringAttributes childTag) {
    }

    /// <summary>
    /// Deeply clones current tag.
    /// </summary>
    /// <returns>Tag copy.</returns>
    public override DocumentNode DeepClone() {
        // The copy starts as a new element, and the attributes in this node's context are copied
        // into the copy's context.
        var sup = new SupElement();
        NamedItemCollection2.CopyAttributes(GetContext(), sup.GetContext(), (string[])null);
        return sup;
    }
}

/// <summary>
/// Descriptors of the raw compression, colour and log version properties.
/// </summary>
internal sealed class RawPropertyCollection2 : TagCollectionBase {
    /// <summary>
    /// Yields six descriptors keyed by numeric tag id, then six keyed by name. Each tag id shares
    /// its interpreter type with one name, in the same order; for example, 4 pairs with
    /// CompressionFormat. Because the method uses yield, every enumeration creates new descriptor
    /// and interpreter objects.
    /// </summary>
    public override IEnumerator<PropertyDescriptor> GetEnumerator() {
        yield return CreateInterpretedTag(4u, RawTagType.Long, PropertyAccessLevels.Update, new CompressionValueInterpreter(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(7u, RawTagType.Long, PropertyAccessLevels.Update, new ModeNameTable2(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(8u, RawTagType.Long, PropertyAccessLevels.Update, new StatusNameMap(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(9u, RawTagType.Long, PropertyAccessLevels.Update, new ColorimetryInfo(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(10u, RawTagType.Long, PropertyAccessLevels.Update, new WhiteBalancePresets(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(11u, RawTagType.Long, PropertyAccessLevels.Update, new LogVersionNames(), Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("CompressionFormat", MetadataPropertyType.Long, PropertyAccessLevels.Update, new CompressionValueInterpreter());
        yield return new PropertyDescriptor("Saturation", MetadataPropertyType.Long, PropertyAccessLevels.Update, new ModeNameTable2());
        yield return new PropertyDescriptor("ColorTone", MetadataPropertyType.Long, PropertyAccessLevels.Update, new StatusNameMap());
        yield return new PropertyDescriptor("ColorSpace2", MetadataPropertyType.Long, PropertyAccessLevels.Update, new ColorimetryInfo());
        yield return new PropertyDescriptor("ColorMatrix", MetadataPropertyType.Long, PropertyAccessLevels.Update, new WhiteBalancePresets());
        yield return new PropertyDescriptor("CanonLogVersion", MetadataPropertyType.Long, PropertyAccessLevels.Update, new LogVersionNames());
    }
}

internal sealed class UnitScale {
    /// <summary>
    /// The three shared scales are readonly, so only the static constructor can set them.
    /// </summary>
    internal static readonly UnitScale Pixels;

    internal static readonly UnitScale Inches;

    internal static readonly UnitScale Points;

    private static readonly Random random;

    private static readonly object syncRoot;

    private readonly double value;

    static UnitScale()
    {
        // The type's setup is handed to ResourceLoader5's invoker, which gets an identifier string
        // and no arguments.
        ResourceLoader5.GetInvoker().InvokeVoid(ResourceLoader5.GetStream(), "_3gjdR@'JS", (object[])null);
    }

    private UnitScale(double scale)
    {
        // The constructor stores the scale through SetValue instead of assigning the field
        // directly.
        this.SetValue(scale);
    }

    /// <summary>
    /// Checks whether this value is valid.
    /// </summary>
    internal bool Validate()
    {
        // This instance is passed as the only argument, and the invoker's result is cast to bool.
        // A non-bool result throws InvalidCastException.
        object[] args = new object[1];
        args[0] = this;
        return (bool)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetStream(), "J!ck\"R@'JS", args);
    }

    /// <summary>
    /// Creates a scale from the provided value.
    /// </summary>
    /// <param name="scale">The value.</param>
    /// <returns>The created scale.</returns>
    internal static UnitScale Create(double scale)
    {
        object[] args = new object[1];
        args[0] = scale;
        // The boxed scale is passed to the invoker, and the returned object is cast to UnitScale.
        return (UnitScale)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetStream(), "S=#q?R@'JY", args);
    }

    private void SetValue(double scale)
    {
        // The instance and the new scale are passed together so the invoker can store the value on
        // this object.
        object[] args = new object[2];
        args[0] = this;
        args[1] = scale;
        ResourceLoader5.GetInvoker().InvokeVoid(ResourceLoader5.GetStream(), "@[NdZR@'JR", args);
    }
}
