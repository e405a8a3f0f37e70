/*
 * Resizes a document's pages and sets its margins from pixel values, converting each value with
 * the given resolution through ConvertUtil.PixelToPoint before applying it. ResizePages sets the
 * builder's page setup to the target size and scales its margins by the same ratios, then does the
 * same for each section wider than the target. SetDocumentMargins writes the same fixed margins to
 * every section and then to the builder's page setup.
 */
using ZenbeMex;

internal static class PageSizeHelper
{
    public static void ResizePages(Document document, double width, double height, double resolution)
    {
        var builder = new DocumentBuilder(document);
        var pixelWidth = ConvertUtil.PixelToPoint(width, resolution);
        var pixelHeight = ConvertUtil.PixelToPoint(height, resolution);

        // Ratio of target size to current size, used to keep margins proportional: a 612-point
        // page shrunk to 306 gives 0.5, so a 72-point left margin becomes 36.
        var normalizationScaleX = pixelWidth / builder.PageSetup.PageWidth;
        var normalizationScaleY = pixelHeight / builder.PageSetup.PageHeight;

        builder.PageSetup.PageWidth = pixelWidth;
        builder.PageSetup.PageHeight = pixelHeight;
        // The builder's margins are scaled here, before its sections are visited in the loop
        // below.
        ScaleMargins(builder.PageSetup, normalizationScaleX, normalizationScaleY);

        foreach (Section section in document.Sections)
        {
            // Only sections wider than the target are resized. Their margins are scaled by
            // ratios from their own page size.
            if (section.PageSetup.PageWidth > pixelWidth)
            {
                // The height is replaced as well, even when the section was already shorter than
                // the target; that makes sectionScaleY above 1, so its top and bottom margins
                // grow.
                var sectionScaleX = pixelWidth / section.PageSetup.PageWidth;
                var sectionScaleY = pixelHeight / section.PageSetup.PageHeight;
                section.PageSetup.PageWidth = pixelWidth;
                section.PageSetup.PageHeight = pixelHeight;
                ScaleMargins(section.PageSetup, sectionScaleX, sectionScaleY);
            }
        }
    }

    public static void SetDocumentMargins(Document document, double top, double bottom, double left, double right,
        double resolution)
    {
        var builder = new DocumentBuilder(document);
        // All four zero means no change. If any value is non-zero, all four margins are
        // overwritten, so a zero passed for one side sets that margin to zero.
        if (top == 0 && bottom == 0 && left == 0 && right == 0)
            return;

        // Each value is converted once and the same result is used for every section.
        var pixelTop = ConvertUtil.PixelToPoint(top, resolution);
        var pixelBottom = ConvertUtil.PixelToPoint(bottom, resolution);
        var pixelLeft = ConvertUtil.PixelToPoint(left, resolution);
        var pixelRight = ConvertUtil.PixelToPoint(right, resolution);

        foreach (var sec in document.Sections)
        {
            // Entries in the collection that are not a Section are skipped.
            if (sec is Section section)
                SetMargins(section.PageSetup, pixelTop, pixelBottom, pixelLeft, pixelRight);
        }

        // The builder's page setup gets the same values, after all sections.
        SetMargins(builder.PageSetup, pixelTop, pixelBottom, pixelLeft, pixelRight);
    }

    private static void ScaleMargins(PageSetup pageSetup, double normalizationScaleX, double normalizationScaleY)
    {
        pageSetup.LeftMargin = pageSetup.LeftMargin * normalizationScaleX;
        pageSetup.RightMargin = pageSetup.RightMargin * normalizationScaleX;
        pageSetup.TopMargin = pageSetup.TopMargin * normalizationScaleY;
        pageSetup.BottomMargin = pageSetup.BottomMargin * normalizationScaleY;
    }

    private static void SetMargins(PageSetup pageSetup, double top, double bottom, double left, double right)
    {
        pageSetup.LeftMargin = left;
        pageSetup.RightMargin = right;
        pageSetup.TopMargin = top;
        pageSetup.BottomMargin = bottom;
    }
}
