/*
 * Converts signature placement options into a worksheet anchor made of row and column indexes plus
 * pixel offsets. CalculateCellAnchor lets the concrete option type fill a LayoutSettings. For each
 * axis it then either picks an index from alignment and margins or, when a pixel position is set,
 * walks row heights or column widths through SetRowAnchor and SetColumnAnchor. The returned
 * PageMargins carries the row in Left, the offset into that row in Right, the column in Top and
 * the offset into that column in Bottom. FindRowAtPixel and FindColumnAtPixel do a similar
 * cumulative walk, bounded by the used range.
 */
using Aspose.Cells;

/// <summary>
/// Cells anchor calculations.
/// </summary>
internal static class CellAnchorCalculator
{
    #region Excel

    /// <summary>
    /// Returns measureInPixels unchanged when it is positive. Otherwise it returns the first row,
    /// up to MaxRow, whose cumulative pixel height reaches measureInPart. Example: rows of 20 px
    /// and measureInPart 50 give sums 20, 40 and 60, so the result is row 2. If no row reaches the
    /// value, 0 is returned.
    /// </summary>
    public static int FindRowAtPixel(Worksheet worksheet, int measureInPart, int measureInPixels)
    {
        if (measureInPixels > 0)
            return measureInPixels;

        int rowIndex = 0;
        double rowHeight = 0;
        for (var i = 0; i <= worksheet.Cells.MaxRow; i++)
        {
            rowHeight += worksheet.Cells.GetRowHeightPixel(i);

            if (rowHeight >= measureInPart)
            {
                rowIndex = i;
                break;
            }
        }

        if (rowIndex < 0)
            rowIndex = 0;

        return rowIndex;
    }

    /// <summary>
    /// Column counterpart of FindRowAtPixel. It sums GetColumnWidthPixel up to MaxColumn with the
    /// same &gt;= test and the same fallback to 0.
    /// </summary>
    public static int FindColumnAtPixel(Worksheet worksheet, int measureInPart, int measureInPixels)
    {
        if (measureInPixels > 0)
            return measureInPixels;

        int colIndex = 0;
        double colWidth = 0;
        for (int i = 0; i <= worksheet.Cells.MaxColumn; i++)
        {
            colWidth += worksheet.Cells.GetColumnWidthPixel(i);

            if (colWidth >= measureInPart)
            {
                colIndex = i;
                break;
            }
        }

        if (colIndex < 0)
            colIndex = 0;

        return colIndex;
    }

    public static PageMargins CalculateCellAnchor(Worksheet worksheet, GalnoRas.Signature.Options.SignOptions signature)
    {
        PageMargins ret = new PageMargins();

        // The wrapper starts from the signature's own values, and the type-specific calls below
        // write position data into it. A null signature leaves it as constructed.
        LayoutSettings mpWrapper = new LayoutSettings(signature);

        if (signature != null)
        {
            if (signature is GalnoRas.Signature.Options.CellsSignTextOptions)
                ((GalnoRas.Signature.Options.CellsSignTextOptions)signature).WriteCellAddress(mpWrapper);

            if (signature is GalnoRas.Signature.Options.CellsSignImageOptions)
                ((GalnoRas.Signature.Options.CellsSignImageOptions)signature).ApplyPosition(mpWrapper);

            if (signature is GalnoRas.Signature.Options.CellsSignDigitalOptions)
                ((GalnoRas.Signature.Options.CellsSignDigitalOptions)signature).ApplyPosition(mpWrapper);

            if (signature is GalnoRas.Signature.Options.CellsBarcodeSignOptions)
                ((GalnoRas.Signature.Options.CellsBarcodeSignOptions)signature).ApplyPosition(mpWrapper);

            if (signature is GalnoRas.Signature.Options.CellsQRCodeSignOptions)
                ((GalnoRas.Signature.Options.CellsQRCodeSignOptions)signature).ApplyPosition(mpWrapper);

            if (signature is GalnoRas.Signature.Options.CellsStampSignOptions)
                ((GalnoRas.Signature.Options.CellsStampSignOptions)signature).WriteCellAddress(mpWrapper);
        }

        // A zero RectTop means no pixel row position, so the row comes from vertical alignment.
        // With MaxRow 40 and MarginBottom 5, Bottom gives 35 and Center gives 20. Any other
        // alignment uses MarginTop when Mirrored and Width otherwise.
        if (mpWrapper.RectTop == 0)
        {
            int rowPart = mpWrapper.Mirrored ? mpWrapper.MarginTop : mpWrapper.Width;
            int rowPixelOffset = mpWrapper.MarginBottom;
            GalnoRas.Signature.Domain.VerticalAlignment rowAlignment = mpWrapper.VerticalAlignment;

            switch (rowAlignment)
            {
                case GalnoRas.Signature.Domain.VerticalAlignment.Bottom:
                    ret.Left = worksheet.Cells.MaxRow - rowPixelOffset;
                    break;
                case GalnoRas.Signature.Domain.VerticalAlignment.Center:
                    ret.Left = worksheet.Cells.MaxRow / 2;
                    break;
                default:
                    ret.Left = rowPart;
                    break;
            }
        }
        else
            SetRowAnchor(worksheet, mpWrapper.RectTop, ret);

        // Same choice for columns, keyed on RectLeft. Right subtracts MarginRight from MaxColumn
        // and Center halves MaxColumn. Otherwise MarginLeft is used when Inverted, and Height when
        // not.
        if (mpWrapper.RectLeft == 0)
        {
            int colPart = mpWrapper.Inverted ? mpWrapper.MarginLeft : mpWrapper.Height;
            int colPixelOffset = mpWrapper.MarginRight;
            GalnoRas.Signature.Domain.HorizontalAlignment colAlignment = mpWrapper.HorizontalAlignment;

            switch (colAlignment)
            {
                case GalnoRas.Signature.Domain.HorizontalAlignment.Right:
                    ret.Top = worksheet.Cells.MaxColumn - colPixelOffset;
                    break;
                case GalnoRas.Signature.Domain.HorizontalAlignment.Center:
                    ret.Top = worksheet.Cells.MaxColumn / 2;
                    break;
                default:
                    ret.Top = colPart;
                    break;
            }
        }
        else 
            SetColumnAnchor(worksheet, mpWrapper.RectLeft, ret);

        // The alignment arithmetic can go negative, for example MaxRow 3 minus MarginBottom 5
        // gives -2, so every field is clamped to 0.
        ret.Left = ret.Left < 0 ? 0 : ret.Left;
        ret.Right = ret.Right < 0 ? 0 : ret.Right;
        ret.Top = ret.Top < 0 ? 0 : ret.Top;
        ret.Bottom = ret.Bottom < 0 ? 0 : ret.Bottom;

        return ret;
    }

    /// <summary>
    /// Sums row heights from row 0 until the sum exceeds bottomMeasureInPixels, then stores that
    /// row in result.Left and the pixels remaining into it in result.Right. Example: 20 px rows and
    /// a value of 45 give sums 20, 40 and 60, so row 2 with offset 5. A value of exactly 40 gives
    /// row 2 with offset 0, because the test is strict. If no row exceeds the value, result is left
    /// unchanged.
    /// </summary>
    public static void SetRowAnchor(Worksheet worksheet, int bottomMeasureInPixels, PageMargins result)
    {
        double sum = 0;
        // 1024 * 1024 equals Excel's 1,048,576-row limit, so this walk is not bounded by MaxRow
        // and can land below the used range.
        for (int i = 0; i < 1024 * 1024; i++)
        {
            double sumPrev = sum;
            sum += worksheet.Cells.GetRowHeightPixel(i);

            if (sum > bottomMeasureInPixels)
            {
                result.Left = i;
                result.Right = bottomMeasureInPixels - (int)sumPrev;
                break;
            }
        }
    }

    /// <summary>
    /// Column version of SetRowAnchor. It writes the column to result.Top and the offset into it to
    /// result.Bottom, scanning up to Excel's 16384-column limit.
    /// </summary>
    public static void SetColumnAnchor(Worksheet worksheet, int rightMeasureInPixels, PageMargins result)
    {
        double sum = 0;
        for (int i = 0; i < 16384; i++)
        {
            double sumPrev = sum;
            sum += worksheet.Cells.GetColumnWidthPixel(i);

            if (sum > rightMeasureInPixels)
            {
                result.Top = i;
                result.Bottom = rightMeasureInPixels - (int)sumPrev;
                break;
            }
        }
    }

    #endregion
}
