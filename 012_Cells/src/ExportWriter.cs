/*
 * Picks the writer for a save from the format reported by options.basg(), and handles PDF, XPS and
 * the image formats itself. WriteTo first stores the value of workbook.apmm.ptb() in savedFlags,
 * then sets fixed flags through pta before exporting. Dispose and Close both pass the bitwise
 * complement of savedFlags to pta and drop the workbook and options. WriteTo therefore has to run
 * before Dispose or Close for savedFlags to hold a value that was read.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class ExportWriter : WriterBase, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HandleToken savedFlags;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private Workbook workbook;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private SaveOptions options;

    internal ExportWriter(Workbook workbook, SaveOptions options)
    {
        this.workbook = workbook;
        this.options = options;
    }

    /// <summary>
    /// Only the Xlsx family receives the separate format argument; Xlsb also takes
    /// workbook.NeedsSheetRefresh(), and Dif is created without options.
    /// </summary>
    internal static WriterBase CreateExporter(Workbook workbook, DocumentFormat2 format, SaveOptions options)
    {
        switch (options.basg())
        {
            case DocumentFormat.Csv:
            case DocumentFormat.Garvira:
                return new CsvExporter2(workbook, options);
            case DocumentFormat.Xlsx:
            case DocumentFormat.Xlsm:
            case DocumentFormat.Xltx:
            case DocumentFormat.Xltm:
            case DocumentFormat.Xlam:
                return new SpreadsheetExporter(workbook, format, options);
            case DocumentFormat.Html:
            case DocumentFormat.XHtml:
                return new CodeEmitter(workbook, options);
            case DocumentFormat.Pdf:
            case DocumentFormat.Xps:
            case DocumentFormat.Tiff:
            case DocumentFormat.Svg:
            case DocumentFormat.Emf:
            case DocumentFormat.Jpg:
            case DocumentFormat.Png:
            case DocumentFormat.Bmp:
            case DocumentFormat.Gif:
                return new ExportWriter(workbook, options);
            case DocumentFormat.Ods:
            case DocumentFormat.Ots:
            case DocumentFormat.Sxc:
                return new FormulaBuilder(workbook, options);
            case DocumentFormat.SpreadsheetML:
                return new WorkbookXmlExporter(workbook, options);
            case DocumentFormat.Xlsb:
                return new XlsbExporter(workbook, workbook.NeedsSheetRefresh(), options);
            case DocumentFormat.MHtml:
                return new MhtmlExporter(workbook, options);
            case DocumentFormat.Dif:
                return new HtmlReportWriter(workbook);
            case DocumentFormat.Xml:
                return new WorksheetExporter(workbook, options);
            case DocumentFormat.Markdown:
                return new CsvExporter(workbook, options);
            case DocumentFormat.Fods:
                return new FlatOdsExporter(workbook, options);
            case DocumentFormat.Pptx:
                return new SpreadsheetWriter2(workbook, options);
            case DocumentFormat.Docx:
                return new SheetExportWriter(workbook, options);
            case DocumentFormat.Json:
                return new ResultSetWriter(workbook, options);
            case DocumentFormat.SqlScript:
                return new SqlDumpWriter(workbook, options);
            case DocumentFormat.Epub:
                return new PackageWriter(workbook, options);
        }
        // Any format without a case above is written by PackageSaver.
        return new PackageSaver(workbook, options);
    }

    public void Dispose()
    {
        // If WriteTo never ran, savedFlags is still zero and its complement is -1, with all bits
        // set.
        if (workbook != null)
        {
            workbook.apmm.pta((HandleToken)~(int)savedFlags, true);
            workbook = null;
        }
        options = null;
    }

    public void Close()
    {
        // Does the same as Dispose; because workbook is set to null, calling either one after the
        // other does nothing more.
        if (workbook != null)
        {
            workbook.apmm.pta((HandleToken)~(int)savedFlags, true);
            workbook = null;
        }
        options = null;
    }

    public void WriteTo(System.IO.Stream stream)
    {
        ImageFormatDescriptor descriptor;
        ImageWriter2 writer;
        switch (options.basg())
        {
            case DocumentFormat.Pdf:
                {
                    // Each branch saves the current flags before changing them, so Dispose or
                    // Close has a value to pass back. PDF is written by ExportWithSettings and XPS
                    // by ExportWithContext.
                    savedFlags = workbook.apmm.ptb();
                    workbook.apmm.pta(FlagHelper.Combine((LayoutFlags)17825793, (ModeKind4)0), (ParseMode2)2);
                    DocumentExporter exporter = new DocumentExporter(workbook);
                    exporter.ExportWithSettings(stream, options);
                    return;
                }
            case DocumentFormat.Xps:
                {
                    savedFlags = workbook.apmm.ptb();
                    workbook.apmm.pta(FlagHelper.Combine((LayoutFlags)17825793, (ModeKind4)0), (ParseMode2)2);
                    DocumentExporter exporter = new DocumentExporter(workbook);
                    exporter.ExportWithContext(stream, options);
                    return;
                }
            case DocumentFormat.Tiff:
                {
                    savedFlags = workbook.apmm.ptb();
                    workbook.apmm.pta(FlagHelper.Combine((LayoutFlags)17825793, (ModeKind4)0), (ParseMode2)2);
                    // TIFF hands the whole workbook to ImageWriter2 in one call on the output
                    // stream, unlike the single-image formats below, which write one page per
                    // stream.
                    descriptor = ImageFormatDescriptor.Wrap(options);
                    writer = new ImageWriter2(workbook, descriptor.GetOptions());
                    writer.bzrf(stream);
                    return;
                }
            case DocumentFormat.Svg:
            case DocumentFormat.Emf:
            case DocumentFormat.Jpg:
            case DocumentFormat.Png:
            case DocumentFormat.Bmp:
            case DocumentFormat.Gif:
                {
                    savedFlags = workbook.apmm.ptb();
                    workbook.apmm.pta(FlagHelper.Combine((LayoutFlags)17825793, (ModeKind4)0), (ParseMode2)2);
                    descriptor = ImageFormatDescriptor.Wrap(options);
                    writer = new ImageWriter2(workbook, descriptor.GetOptions());
                    // bzrf() returns the page count. Only page 0 goes to the caller's stream, and
                    // nothing is written there when the count is 0.
                    int pageCount = writer.bzrf();
                    if (pageCount > 0)
                    {
                        writer.bzrf(0, stream);
                    }
                    // Without a profile from the descriptor, the pages after the first are not
                    // written anywhere.
                    if (descriptor.GetProfile() != null)
                    {
                        string extension = FormatDetector.GetFormatExtension(options.basg());
                        // The folder is the workbook's folder when barp is empty; otherwise it is
                        // barp's directory with a pooled suffix appended.
                        string folder = string.IsNullOrEmpty(options.barp) ? workbook.GetFolderPath() : Path.GetDirectoryName(options.barp) + StringPool.Lookup(-187744852);
                        for (int page = 1; page < pageCount; page++)
                        {
                            // Example: with 3 pages and a profile, pages 1 and 2 are named "1" and
                            // "2" plus the format's extension. Each name is prefixed by the folder
                            // unless the folder is null, and each part is handed to the profile
                            // through lpc.
                            string fileName = page.ToString() + extension;
                            EmbeddedPart part = new EmbeddedPart();
                            part.bdkk = folder == null ? fileName : folder + fileName;
                            descriptor.GetProfile().lpc(part);
                            System.IO.Stream pageStream = part.bdkm;
                            // A part whose stream is still null after lpc is skipped, so that page
                            // is not written.
                            if (pageStream != null)
                            {
                                writer.bzrf(page, pageStream);
                                part.bdkq();
                            }
                        }
                    }
                    return;
                }
        }
    }
}
