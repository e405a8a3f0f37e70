/*
 * Works out the size a shape may take from the room its container offers. CalculateParentSize
 * starts from the shape's own size, taken from explicit width and height, a supplied original
 * size, or its image data. It then takes its limits either from the enclosing paragraph's parent
 * shape, table cell or page area, or from the fixed 1584 × 1584 square. Finally it fits the size
 * into those limits and keeps the aspect ratio. ValidateSize separately checks a single dimension
 * against the same 1584 limit.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class ShapePositionCalculator
{
    /// <summary>
    /// Both limits are 22 × 72 = 1584, the same value that ValidateSize computes locally.
    /// </summary>
    private const double X_PT_MAX_WIDTH = 22 * 72;
    private const double X_PT_MAX_HEIGHT = 22 * 72;

    /// <summary>
    /// A negative size becomes 0 or throws. A size above 1584 on a top-level shape that already has
    /// a parent becomes 0.75 or throws, while a top-level shape with no parent keeps its size.
    /// Shapes that are not top-level are never capped. Example: size 2000 on a parented top-level
    /// shape with throwIfInvalid false returns 0.75.
    /// </summary>
    internal static double ValidateSize(ShapeBase shape, double size, bool throwIfInvalid, string dimensionName)
    {
        double X_PT_MAX_SIZE = 22 * 72;

        if (size < 0)
        {
            if (throwIfInvalid)
            {
                throw new ArgumentOutOfRangeException(StringTable.Get(1247241152), string.Format(StringTable.Get(1247241149), dimensionName));
            }

            return 0;
        }

        if (size > X_PT_MAX_SIZE && shape.IsTopLevel)
        {
            if (shape.ParentNode == null)
            {
                return size;
            }

            if (throwIfInvalid)
            {
                throw new ArgumentOutOfRangeException(StringTable.Get(1247241110), string.Format(StringTable.Get(1247241091), dimensionName, FormatHelper.FormatDoubleInvariant(X_PT_MAX_SIZE)));
            }

            return 0.75;
        }

        return size;
    }

    internal static SizeBounds CalculateParentSize(ShapeBase shape, double width, double height, SizeBounds originalSize, double rotationAngle)
    {
        SizeBounds currentParentSize = TryGetCurrentParentSize(shape, width, height, originalSize);
        // A shape with both width and height positive always gets the fixed 1584 × 1584 limits,
        // because CheckForParentSizeLimits returns false for it before any other test.
        SizeBounds parentSize = CheckForParentSizeLimits(shape, width, height, currentParentSize)
            ? TryGetCurrentParagraphSize(shape, (Paragraph)shape.GetAncestor(NodeType.Paragraph))
            : new SizeBounds(X_PT_MAX_WIDTH, X_PT_MAX_HEIGHT);

        currentParentSize = ApplyParentSizeLimits(currentParentSize, parentSize, rotationAngle);
        return currentParentSize;
    }

    private static bool CheckForParentSizeLimits(SizeBounds parentSize)
    {
        return parentSize.GetWidth() >= X_PT_MAX_WIDTH || parentSize.GetHeight() >= X_PT_MAX_HEIGHT;
    }

    private static SizeBounds GetPageAvailableSize(ShapeBase shape, Paragraph para)
    {
        Section section = (Section)para.GetAncestor(NodeType.Section);
        if (section == null)
        {
            return new SizeBounds();
        }

        PageSetup ps = section.PageSetup;

        double offsetX = GetHorizontalOffset(shape, ps);
        double offsetY = GetVerticalOffset(shape, ps);

        double widthOnPage;
        double heightOnPage;

        double EPS = UnitConverter4.ToPoints(1);
        // The tolerance is one unit converted to points. If the shape starts more than that inside
        // the left or top margin area, the available space runs to the far page edge; otherwise
        // the right and bottom margins are subtracted as well. Example: LeftMargin 72 and a
        // page-relative shape at Left 0 give 72 − 0 > tolerance, so the width is the full
        // PageWidth.
        bool algorithmForPageMargins = (ps.LeftMargin - offsetX) > EPS || (ps.TopMargin - offsetY) > EPS;

        if (algorithmForPageMargins)
        {
            widthOnPage = ps.PageWidth - offsetX;
            heightOnPage = ps.PageHeight - offsetY;
        }
        else
        {
            widthOnPage = ps.PageWidth - ps.RightMargin - offsetX;
            heightOnPage = ps.PageHeight - ps.BottomMargin - offsetY;
        }

        // The width must not exceed the narrowest text column of the section.
        TextColumnCollection columns = (TextColumnCollection)section.GetAttributes()[2380];
        if (columns != null)
        {
            for (int i = 0; i < columns.GetCount(); i++)
            {
                double columnWidth = columns[i].Width;
                // Zero-width columns are skipped so they cannot shrink the width to zero.
                if (!MathUtil.IsZero(columnWidth))
                {
                    widthOnPage = Math.Min(widthOnPage, columnWidth);
                }
            }
        }

        return new SizeBounds(widthOnPage, heightOnPage);
    }

    /// <summary>
    /// Converts the shape's Left into a distance from the page's left edge according to its anchor;
    /// page, left-margin and inside-margin anchors are already measured from the page edge, and
    /// unlisted anchors add the left margin.
    /// </summary>
    private static double GetHorizontalOffset(ShapeBase shape, PageSetup ps)
    {
        switch (shape.RelativeHorizontalPosition)
        {
            case RelativeHorizontalPosition.Margin:
                return shape.Left + ps.LeftMargin;
            case RelativeHorizontalPosition.Page:
            case RelativeHorizontalPosition.LeftMargin:
            case RelativeHorizontalPosition.InsideMargin:
                return shape.Left;
            case RelativeHorizontalPosition.Column:
            case RelativeHorizontalPosition.Character:
                return shape.Left + ps.LeftMargin;
            case RelativeHorizontalPosition.RightMargin:
            case RelativeHorizontalPosition.OutsideMargin:
                return shape.Left + ps.PageWidth - ps.RightMargin;
            default:
                return shape.Left + ps.LeftMargin;
        }
    }

    /// <summary>
    /// Applies the same mapping to Top, measured from the top of the page; unlisted anchors add the
    /// top margin.
    /// </summary>
    private static double GetVerticalOffset(ShapeBase shape, PageSetup ps)
    {
        switch (shape.RelativeVerticalPosition)
        {
            case RelativeVerticalPosition.Margin:
                return shape.Top + ps.TopMargin;
            case RelativeVerticalPosition.Page:
            case RelativeVerticalPosition.TopMargin:
            case RelativeVerticalPosition.InsideMargin:
                return shape.Top;
            case RelativeVerticalPosition.Paragraph:
            case RelativeVerticalPosition.Line:
                return shape.Top + ps.TopMargin;
            case RelativeVerticalPosition.BottomMargin:
            case RelativeVerticalPosition.OutsideMargin:
                return shape.Top + ps.BottomMargin;
            default:
                return shape.Top + ps.TopMargin;
        }
    }

    /// <summary>
    /// Decides whether the paragraph's container should bound the shape instead of the fixed
    /// square. The tests run in order: a fully sized shape returns false, a shape under a WordArt
    /// shape returns true, an unparented shape returns false, and only after these come the cell
    /// and page checks.
    /// </summary>
    private static bool CheckForParentSizeLimits(ShapeBase shape, double width, double height, SizeBounds currentParentSize)
    {
        if (width > 0 && height > 0)
        {
            return false;
        }

        Shape wordArtShape = shape.GetAncestor(NodeType.Shape) as Shape;
        if (wordArtShape != null && wordArtShape.IsWordArtShape())
        {
            return true;
        }

        bool allowAutoFit = false;
        if (shape.ParentNode != null)
        {
            Cell cell = (Cell)shape.GetAncestor(NodeType.Cell);
            // A current size reaching 1584 in either dimension needs limits, unless the shape sits
            // in a cell of a table that allows auto-fit.
            if (CheckForParentSizeLimits(currentParentSize))
            {
                if (cell == null || !cell.GetParentTable().AllowAutoFit)
                {
                    allowAutoFit = true;
                }
            }
            else if (cell != null)
            {
                if (!cell.GetParentTable().AllowAutoFit)
                {
                    PreferredWidth preferredWidth = cell.CellFormat.PreferredWidth;

                    // Only a preferred width given in points is compared; any other kind of
                    // preferred width leaves the result false.
                    if (preferredWidth.IsPoints() && currentParentSize.GetWidth() > preferredWidth.Value)
                    {
                        allowAutoFit = true;
                    }
                }
            }
            else
            {
                SizeBounds paraCellSize = GetPageAvailableSize(shape, (Paragraph)shape.GetAncestor(NodeType.Paragraph));
                // Outside any cell the page area is the reference, and an empty page area (for
                // example, with no enclosing section) never sets the limit.
                if (currentParentSize.Exceeds(paraCellSize) && !paraCellSize.IsEmpty())
                {
                    allowAutoFit = true;
                }
            }
        }

        return allowAutoFit;
    }

    /// <summary>
    /// Fits size into parentSize and keeps the aspect ratio: the dimension with the larger ratio is
    /// set to its limit, and the other is scaled by the ratio of the two ratios. Example: 800 × 400
    /// into 400 × 400 gives ratios 2 and 1, so the width becomes 400 and the height 400 × 1/2 =
    /// 200.
    /// </summary>
    internal static SizeBounds ApplyParentSizeLimits(SizeBounds size, SizeBounds parentSize, double rotationAngle)
    {
        if (parentSize.IsEmpty())
        {
            return size;
        }

        // An empty size is replaced by 432 × 252 and is always scaled, even when it would fit; in
        // a 1000 × 1000 parent it grows to 1000 × about 583.
        if (size.IsEmpty())
        {
            size = new SizeBounds(432d, 252d);
        }
        else if (size.GetWidth() <= parentSize.GetWidth() && size.GetHeight() <= parentSize.GetHeight())
        {
            return size;
        }

        SizeBounds result = new SizeBounds();
        int angle = MathUtil.NormalizeAngle(MathUtil.Round(rotationAngle));
        double maxHeight = parentSize.GetHeight();
        double maxWidth = parentSize.GetWidth();
        // At exactly 90 or 270 degrees after rounding and normalizing, the limits are swapped
        // because the shape's width then runs along the parent's height.
        if (angle == 90 || angle == 270)
        {
            maxHeight = parentSize.GetWidth();
            maxWidth = parentSize.GetHeight();
        }

        double widthRatio = size.GetWidth() / maxWidth;
        double heightRatio = size.GetHeight() / maxHeight;
        if (widthRatio > heightRatio)
        {
            result.SetHeight(maxHeight * (heightRatio / widthRatio));
            result.SetWidth(maxWidth);
        }
        else
        {
            result.SetWidth(maxWidth * (widthRatio / heightRatio));
            result.SetHeight(maxHeight);
        }

        return result;
    }

    /// <summary>
    /// Returns an empty size when the paragraph is in neither a shape nor a cell and its page area
    /// is empty; cell content gets the fixed 1584 as its height.
    /// </summary>
    internal static SizeBounds TryGetCurrentParagraphSize(ShapeBase shape, Paragraph para)
    {
        SizeBounds size = new SizeBounds();
        Shape parentShape = (Shape)para.GetAncestor(NodeType.Shape);
        Cell cell = (Cell)para.GetAncestor(NodeType.Cell);
        if (parentShape != null)
        {
            size.SetWidth(parentShape.Width);
            size.SetHeight(parentShape.Height);
        }
        else if (cell != null)
        {
            CellFormat cellFormat = cell.CellFormat;
            if (cellFormat.PreferredWidth.IsPoints())
            {
                size.SetWidth(cellFormat.PreferredWidth.Value - cellFormat.LeftPadding - cellFormat.RightPadding);
            }
            else
            {
                size.SetWidth(cell.CellFormat.Width);
            }

            size.SetHeight(X_PT_MAX_HEIGHT);
        }
        else
        {
            SizeBounds pageSize = GetPageAvailableSize(shape, para);
            if (!pageSize.IsEmpty())
            {
                size = pageSize;
            }
        }

        return size;
    }

    /// <summary>
    /// A non-null originalSize is used before the image data. Otherwise only the non-positive
    /// dimensions come from the image data; for example, width 100 and height 0 give 100 × the
    /// image's height.
    /// </summary>
    private static SizeBounds TryGetCurrentParentSize(ShapeBase shape, double width, double height, SizeBounds originalSize)
    {
        if (width > 0 && height > 0)
        {
            return new SizeBounds(width, height);
        }

        if (originalSize != null)
        {
            return originalSize;
        }

        ImageData3 imageData = shape.GetImageData();
        double newWidth = width <= 0 ? imageData.GetWidth() : width;
        double newHeight = height <= 0 ? imageData.GetHeight() : height;
        return new SizeBounds(newWidth, newHeight);
    }
}
