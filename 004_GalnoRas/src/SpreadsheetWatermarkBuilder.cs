/*
 * Puts watermark text, and an optional image, into a worksheet's header or footer. The left,
 * center or right section is picked from the horizontal alignment, and the vertical alignment
 * picks footer or header. It also records a watermark result and returns the picture it added, if
 * any.
 */
using GalnoRas.Watermark;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Watermarks;
using GalnoRas.Watermark.Watermarks.Results;

internal abstract class SpreadsheetWatermarkBuilder
{
    protected static Aspose.Cells.Drawing.Picture CreatePicture(string text, byte[] image, Watermark watermark, SpreadsheetWorksheet worksheet)
    {
        int num = GetSectionIndex(watermark.HorizontalAlignment);
        Aspose.Cells.PageSetup pageSetup = worksheet.PageSetup.crlv();
        // Turning off separate first-page and odd/even headers and footers makes the primary
        // header or footer apply to every page.
        pageSetup.IsHFDiffFirst = false;
        pageSetup.IsHFDiffOddEven = false;
        SpreadsheetPageSetupAdapter vp = new SpreadsheetPageSetupAdapter(worksheet.PageSetup);
        WatermarkBase2 result = watermark.BuildResult(vp);
        // The result is recorded before anything is written, using dimensions taken from the built
        // watermark.
        watermark.GetResults().Add(WatermarkResultFactory.CreateWatermarkResult(watermark, worksheet.GetPageLimit(), WatermarkAlignment.Horizontal, watermark.X, watermark.Y, result.bnyf().aiqy(), result.bnyf().aiqx(), WatermarkPosition.HeaderFooter));
        // Bottom goes to the footer; every other vertical alignment goes to the header.
        if (watermark.VerticalAlignment == VerticalAlignment.Bottom)
        {
            pageSetup.SetFooter(num, text);
            // The built result gives the margin in points, and PageSetup expects it in inches.
            pageSetup.FooterMarginInch = UnitConverter6.PointsToInches(result.bnym());
            if (image != null)
            {
                pageSetup.SetFooterPicture(num, image);
                worksheet.HeadersFooters[GalnoRas.Watermark.Contents.OfficeHeaderFooterType.FooterPrimary].Sections[num].ReleaseImage();
                return pageSetup.GetPicture(isHeader: false, num);
            }
        }
        else
        {
            pageSetup.SetHeader(num, text);
            pageSetup.HeaderMarginInch = UnitConverter6.PointsToInches(result.bnyl());
            if (image != null)
            {
                pageSetup.SetHeaderPicture(num, image);
                worksheet.HeadersFooters[GalnoRas.Watermark.Contents.OfficeHeaderFooterType.HeaderPrimary].Sections[num].ReleaseImage();
                return pageSetup.GetPicture(isHeader: true, num);
            }
        }

        // Without an image the text is still written, but there is no picture to return.
        return null;
    }
    private static int GetSectionIndex(HorizontalAlignment alignment)
    {
        switch (alignment)
        {
            // None is treated like Left, so both use section 0; Center uses 1, Right uses 2, and
            // any other value throws.
            case HorizontalAlignment.None:
            case HorizontalAlignment.Left:
                return 0;
            case HorizontalAlignment.Center:
                return 1;
            case HorizontalAlignment.Right:
                return 2;
            default:
                throw new System.ArgumentOutOfRangeException("alignment");
        }
    }
}
