/*
 * Builds document metadata for a spreadsheet stream, adding one entry per worksheet with its pixel
 * size and a 1-based page number. When the library is unlicensed, only the first three sheets are
 * listed. Sheet size comes from rendering each sheet as a single page at 96 pixels per inch,
 * falling back to summed column widths and row heights.
 */
using System.Drawing;
using System.IO;
internal sealed class ExcelPageLoader : IStreamLoader
{
    public DocumentMetadata LoadMetadata(System.IO.Stream stream, HandlerBase handler)
    {
        DocumentMetadata metadata = DocumentFactory3.CreateMetadata(stream, handler);
        WorkbookLoadRequest request = new WorkbookLoadRequest(handler.GetPayload(), handler.GetName(), false);
        using (WorkbookDocument workbook = new WorkbookDocument(stream, request, true))
        {
            int count = workbook.resource.Worksheets.Count;
            // Caps the count at 3; for example, a 5-sheet workbook yields entries for pages 1 to 3
            // only.
            if (!GalnoRas.Merger.License.IsLicensed && count > 3)
            {
                count = 3;
            }

            for (int i = 0; i < count; i++)
            {
                System.Drawing.Size size = GetSheetSize(workbook.resource.Worksheets[i]);
                ColorComponents item = new ColorComponents(size.Width, size.Height, i + 1);
                metadata.Entries().Add(item);
            }
        }

        return metadata;
    }

    private static System.Drawing.Size GetSheetSize(Aspose.Cells.Worksheet sheet)
    {
        System.Drawing.Size result = new System.Drawing.Size(0, 0);
        double width = 0.0;
        double height = 0.0;
        Aspose.Cells.Rendering.ImageOrPrintOptions options = new Aspose.Cells.Rendering.ImageOrPrintOptions();
        options.ImageType = Aspose.Cells.Drawing.ImageType.Png;
        options.OnePagePerSheet = true;
        Aspose.Cells.Rendering.SheetRender render = new Aspose.Cells.Rendering.SheetRender(sheet, options);
        if (render.PageCount > 0)
        {
            float[] pageSizeInch = render.GetPageSizeInch(0);
            // Inches times 96 gives pixels, truncated; for example, an 8.5 by 11 inch page becomes
            // 816 by 1056.
            result = new System.Drawing.Size((int)(pageSizeInch[0] * 96f), (int)(pageSizeInch[1] * 96f));
        }

        if (result.Height > 0 && result.Width > 0)
        {
            return result;
        }

        // The fallback runs only when rendering gave no page or a zero dimension, and it needs
        // both MaxColumn and MaxRow above 0, so a sheet with data in a single row or column keeps
        // 0 by 0.
        if (sheet.Cells.MaxColumn > 0 && sheet.Cells.MaxRow > 0)
        {
            for (int i = 0; i <= sheet.Cells.MaxColumn; i++)
            {
                width += sheet.Cells.Columns[i].Width;
            }

            for (int j = 0; j <= sheet.Cells.MaxRow; j++)
            {
                height += sheet.Cells.Rows[j].Height;
            }

            // Width is truncated to int before being multiplied by 8, and height is scaled after
            // summing; for example, widths summing to 20.5 give 160 and heights summing to 30 give
            // 39.
            result = new System.Drawing.Size((int)width * 8, (int)(height * 1.328352013));
        }

        return result;
    }
}
