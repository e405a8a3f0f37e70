using System;
using System.Drawing.Printing;

/// <summary>
/// Provides methods to help print cells files.
/// </summary>
internal sealed class PrintJob
{
    DocumentExporter exporter;
    RenderOptions5 options;
    PrinterSettings printerSettings;
    string documentName;
    int pageIndex;
    int firstPageIndex;
    /// <summary>
    /// Upper limit on how many pages are printed, counted from firstPageIndex.
    /// </summary>
    int pageCount = int.MaxValue;

    /// <summary>
    /// Initializes a print job.
    /// </summary>
    /// <param name="printerSettings"><see cref="PrinterSettings"/> object.</param>
    /// <param name="documentName">Name of the printed document.</param>
    /// <param name="printablePagesRenderer">Rendering printable pages of the file object to print.</param>
    /// <param name="printOptions">Printing options.</param>
    internal PrintJob(PrinterSettings printerSettings, string documentName, DocumentExporter printablePagesRenderer, RenderOptions5 printOptions)
    {
        this.printerSettings = printerSettings;
        this.exporter = printablePagesRenderer;
        this.options = printOptions;
        this.documentName = documentName;
        // Both the current page and the first page start at the options' page index, so the count
        // is measured from where printing starts.
        this.pageIndex = printOptions.GetPageIndex();
        this.firstPageIndex = printOptions.GetPageIndex();
        this.pageCount = printOptions.GetPageCount();
    }

    /// <summary>
    /// Initializes a print job.
    /// </summary>
    /// <param name="printerName">Name of specified printer.</param>
    /// <param name="firstPageIndex">Index of the 1st page to print.</param>
    /// <param name="pageCount">The total number of pages to print.</param>
    /// <param name="printablePagesRenderer">Rendering printable pages of the file object to print.</param>
    /// <param name="printOptions">Printing options.</param>
    internal PrintJob(string printerName, int firstPageIndex, int pageCount, DocumentExporter printablePagesRenderer, RenderOptions5 printOptions)
    {
        this.printerSettings = CreatePrinterSettings(printerName);
        this.exporter = printablePagesRenderer;
        this.options = printOptions;
        this.pageIndex = firstPageIndex;
        this.firstPageIndex = firstPageIndex;
        this.pageCount = pageCount;
    }

    /// <summary>
    /// Prints pages content.
    /// </summary>
    internal void Print() {
        // Printing mode is set on the page writer before the empty check, so it stays set even
        // when nothing is printed.
        exporter.pageWriter.GetSettings().SetPrinting(true);
        if (exporter.pageItems.Count == 0){
            return;
        }
        PrintDocument printDocument = new PrintDocument();
        printDocument.PrinterSettings = printerSettings;
        this.ApplyPageSettings(printDocument);
        // A caller's PrintPage handler replaces OnPrintPage, so the per-page orientation and paper
        // size below are not applied.
        if (options.GetPrintPageHandler() != null){
            printDocument.PrintPage += options.GetPrintPageHandler();
        }else {
            printDocument.PrintPage += new PrintPageEventHandler(this.OnPrintPage);
        }
        if (options.GetQueryPageSettingsHandler() != null){
            printDocument.QueryPageSettings += options.GetQueryPageSettingsHandler();
        }
        if (documentName != null){
            printDocument.DocumentName = documentName;
        }
        if (!options.GetShowPrintingStatus()){
            // StandardPrintController prints without the status dialog that the default controller
            // shows.
            printDocument.PrintController = new StandardPrintController();
        }
        printDocument.Print();
    }

    private void ApplyPageSettings(PrintDocument printDocument){
        // With zero margins and the origin at the margins, page drawing starts at the paper
        // corner. Any margins then come from the rendered page.
        printDocument.OriginAtMargins = true;
        printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
        // The first page's sheet sets up the document before printing starts. pageIndex must be a
        // valid index into pageItems.
        Worksheet3 sheet = ((PageRenderer3)exporter.pageItems[pageIndex]).Sheet;
        PageSettings pageSettings = printDocument.DefaultPageSettings;
        if (sheet.GetPageSetup().GetOrientation() == PageOrientationKind.Landscape){
            pageSettings.Landscape = true;
        }else {
            pageSettings.Landscape = false;
        }
        int num = (int)sheet.GetPageSetup().GetPaperSize();
        // The sheet's paper size code is matched against PaperKind values of the printer's sizes.
        // If nothing matches, the printer default is kept.
        foreach (PaperSize paperSize in pageSettings.PrinterSettings.PaperSizes){
            if ((int)paperSize.Kind == num){
                pageSettings.PaperSize = paperSize;
                return;
            }
        }
    }

    /// <summary>
    /// Prints a page and prepares the settings of the next one.
    /// </summary>
    private void OnPrintPage(object sender, PrintPageEventArgs e)
    {
        // Only advances when the exporter reports the page as printed. Otherwise HasMorePages
        // stays false and the job ends.
        if (this.exporter.PrintPage(this.pageIndex, this.options, e))
        {
            this.pageIndex++;
            // Stops after pageCount pages. With the default of int.MaxValue, this test alone never
            // ends the job. The job also ends after the last page in pageItems.
            if (this.pageIndex - this.firstPageIndex < this.pageCount && this.pageIndex < this.exporter.pageItems.Count)
            {
                e.HasMorePages = true;
                // Sets the next page's settings in the event args so the printer uses them for the
                // page that follows.
                Worksheet3 sheet = ((PageRenderer3)exporter.pageItems[pageIndex]).Sheet;
                PageSettings pageSettings = e.PageSettings;
                if (sheet.GetPageSetup().GetOrientation() == PageOrientationKind.Landscape)
                {
                    pageSettings.Landscape = true;
                }
                else
                {
                    pageSettings.Landscape = false;
                }
                int num = (int)sheet.GetPageSetup().GetPaperSize();
                foreach (PaperSize paperSize in pageSettings.PrinterSettings.PaperSizes)
                {
                    if ((int)paperSize.Kind == num)
                    {
                        pageSettings.PaperSize = paperSize;
                        break;
                    }
                }
            }
        }
    }

    private static PrinterSettings CreatePrinterSettings(string printerName)
    {
        PrinterSettings printerSettings = new PrinterSettings(){
            PrinterName = printerName
        };
        // An unknown printer name fails here, before any document is made.
        if (!printerSettings.IsValid)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187751795) + printerName + StringPool.Lookup(-188059613));
        }
        return printerSettings;
    }
}
