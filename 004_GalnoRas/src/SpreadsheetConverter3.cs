/*
 * Turns spreadsheet input into an HtmlDom2 by loading it as an Aspose.Cells Workbook and saving
 * one worksheet as HTML. During that save, a custom stream provider captures images, fonts and CSS
 * into memory streams. LoadWorkbook turns password and format failures into library exceptions.
 * ExportHtmlAccordingWorksheetIndex checks and resolves the requested worksheet index, and
 * ConvertDelimitedText loads delimited text and exports its first sheet. Both paths end in
 * ExportWorksheet, which collects the captured resources into a WorkbookTransformProducer and
 * hands it to DocumentFactory2.EnumerateUsedWorksheet.
 */
using Aspose.Cells;
using GalnoRas.Editor;
using GalnoRas.Editor.HtmlCss.Resources;
using GalnoRas.Editor.HtmlCss.Resources.Fonts;
using GalnoRas.Editor.HtmlCss.Resources.Images;
using GalnoRas.Editor.HtmlCss.Resources.Textual;
using GalnoRas.Editor.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ImageType = GalnoRas.Editor.HtmlCss.Resources.Images.ImageType;
using FontType = GalnoRas.Editor.HtmlCss.Resources.Fonts.FontType;

/// <summary>
/// Contains extensions of the <see cref="Aspose.Cells"/> Api for Spreadsheet editing purposes.
/// </summary>
internal static class SpreadsheetConverter3
{
    private static Workbook LoadWorkbook(Stream stream, Aspose.Cells.LoadOptions loadOptions)
    {
        Workbook workbook;
        try
        {
            workbook = new Workbook(stream, loadOptions);
        }
        catch (CellsException e)
        {
            // Only the password and file-format codes are translated; any other CellsException is
            // rethrown with its stack trace intact.
            if (e.Code == ExceptionType.IncorrectPassword)
            {
                throw new IncorrectPasswordException("Specified password is incorrect for loaded Spreadsheet document");
            }
            else if (e.Code == ExceptionType.FileFormat)
            {
                throw new InvalidFormatException("Input document cannot be handled as a valid Spreadsheet document");
            }
            throw;
        }

        return workbook;
    }

    private static HtmlDom2 ExportHtmlAccordingWorksheetIndex(Workbook workbook, SpreadsheetEditOptions editOptions)
    {
        int index;
        // A workbook with a single sheet ignores WorksheetIndex entirely, even a negative or too
        // large one, and exports sheet 0.
        if (workbook.Worksheets.Count > 1)
        {
            if (editOptions.WorksheetIndex < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(editOptions), editOptions.WorksheetIndex, "Worksheet index is 0-based and cannot be negative");
            }

            if (editOptions.WorksheetIndex >= workbook.Worksheets.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(editOptions), editOptions.WorksheetIndex,
                    string.Format("Specified 0-based worksheet index {0} exceeds the number of all worksheets {1}", editOptions.WorksheetIndex, workbook.Worksheets.Count));
            }

            index = editOptions.WorksheetIndex;
            // When CheckStatus returns false, the already validated index is capped at 1, so a
            // request for 4 exports index 1.
            if (!LicenseState3.DefaultResources.CheckStatus())
            {
                if (index > 1)
                    index = 1;
            }

            if (editOptions.ExcludeHiddenWorksheets)
            {
                // With hidden sheets excluded, the index counts visible sheets only and is mapped
                // to an absolute position; for sheets visible, hidden, visible and index 1, the
                // counter reaches 1 at i = 2, so sheet 2 is exported.
                for (int i = 0, visibleWorksheetIndex = -1; i < workbook.Worksheets.Count; i++)
                {
                    if (workbook.Worksheets[i].IsVisible)
                    {
                        visibleWorksheetIndex++;
                    }

                    if (visibleWorksheetIndex == index)
                    {
                        index = i;
                        break;
                    }

                    // The last sheet was reached without a match: there are fewer visible sheets
                    // than requested, and the message reports how many visible sheets there are.
                    if (i == workbook.Worksheets.Count - 1 && visibleWorksheetIndex < index)
                    {
                        throw new ArgumentOutOfRangeException(nameof(editOptions), editOptions.WorksheetIndex, 
                            string.Format("Specified 0-based worksheet index '{0}' exceeds the number of visible worksheets '{1}'. Disable the 'ExcludeHiddenWorksheets' option or adjust the 'WorksheetIndex' property.", 
                            editOptions.WorksheetIndex, (visibleWorksheetIndex + 1).ToString()));
                    }
                }
            }
        }
        else
        {
            index = 0;
        }

        return ExportWorksheet(workbook, index);
    }

    internal static HtmlDom2 ConvertDelimitedText(Stream stream, DelimitedTextEditOptions loadOptions)
    {
        HtmlDom2 editable;

        TxtLoadOptions opts = new TxtLoadOptions();
        // A one-character separator goes to Separator; any longer string goes to SeparatorString.
        if (loadOptions.Separator.Length == 1)
        {
            opts.Separator = loadOptions.Separator[0];
        }
        else
        {
            opts.SeparatorString = loadOptions.Separator;
        }

        opts.ConvertDateTimeData = loadOptions.ConvertDateTimeData;
        opts.ConvertNumericData = loadOptions.ConvertNumericData;
        opts.TreatConsecutiveDelimitersAsOne = loadOptions.TreatConsecutiveDelimitersAsOne;
        // OptimizeMemoryUsage selects MemoryPreference; otherwise Normal is used.
        opts.MemorySetting = loadOptions.OptimizeMemoryUsage ? MemorySetting.MemoryPreference : MemorySetting.Normal;

        // This path builds the Workbook directly rather than through LoadWorkbook, so password and
        // format errors keep their library exceptions; the finally block disposes the workbook
        // even when the export throws.
        Workbook workbook = new Workbook(stream, opts);
        try
        {
            editable = ExportWorksheet(workbook, 0);
        }
        finally
        {
            workbook.Dispose();
        }

        return editable;
    }

    /// <summary>
    /// Exports specified worksheet to <see cref="HtmlDom2"/> instance.
    /// </summary>
    /// <param name="workbook">Opened Aspose.Cells' Workbook instance.</param>
    /// <param name="index">Index of worksheet to be exported.</param>
    /// <returns>An exported <see cref="HtmlDom2"/> instanced based on specified worksheet.</returns>
    private static HtmlDom2 ExportWorksheet(Workbook workbook, int index)
    {
        MemoryStream stream;
        Dictionary<string, MemoryStream> images, fonts;

        // A new GUID string for each export is the name handed to the WorkbookTransformProducer.
        string cssFilename = Guid.NewGuid().ToString();

        images = new Dictionary<string, MemoryStream>();
        fonts = new Dictionary<string, MemoryStream>();
        stream = new MemoryStream();

        // Hidden rows and columns are removed, CSS is written separately, and images are not
        // inlined as Base64, so images, fonts and CSS all reach the provider as separate streams;
        // only the active sheet is exported.
        HtmlSaveOptions opts = new HtmlSaveOptions(SaveFormat.Html)
        {
            HiddenColDisplayType = HtmlHiddenColDisplayType.Remove,
            HiddenRowDisplayType = HtmlHiddenRowDisplayType.Remove,
            ExportWorksheetCSSSeparately = true,
            ExportDataOptions = HtmlExportDataOptions.All,
            LinkTargetType = HtmlLinkTargetType.Blank,
            StreamProvider = new ResourceStreamProvider(images, fonts, stream),
            DisableDownlevelRevealedComments = true,
            ExportImagesAsBase64 = false,
            ExportActiveWorksheetOnly = true
        };

        // This must be set before Save, since ExportActiveWorksheetOnly makes the active sheet the
        // only one written.
        workbook.Worksheets.ActiveSheetIndex = index;
        WorkbookTransformProducer wkbResult = new WorkbookTransformProducer(cssFilename);

        Stream outputStream = wkbResult.GetOutputStreamForExport();
        // The HTML itself goes to the producer's stream, while the provider fills the image, font
        // and CSS streams during this same call.
        workbook.Save(outputStream, opts);

        foreach (KeyValuePair<string, MemoryStream> pair in images)
        {
            // Image streams that are still empty are skipped; the others are rewound because
            // writing leaves them at their end, and a null result from the loader is dropped.
            if (pair.Value.Position != 0 || pair.Value.Length != 0)
            {
                pair.Value.Position = 0;
                IImageResource res = ImageResourceLoader.FromStream(pair.Value, pair.Key, ImageType.Undefined, false);
                if (res != null)
                {
                    wkbResult.WorkbookImageResourcesList.Add(res);
                }
            }
        }

        // Unlike images, font streams are not checked for being empty before loading.
        foreach (KeyValuePair<string, MemoryStream> pair in fonts)
        {
            pair.Value.Position = 0;
            FontResourceBase res = FontResourceLoader.FromStream(pair.Value, pair.Key, FontType.Undefined);
            if (res != null)
            {
                wkbResult.WorkbookFontResourcesList.Add(res);
            }
        }

        // Every CSS file the provider saw was written into this one stream, and it is always added
        // under the name stylesheet.css.
        stream.Position = 0;
        CssText css = new CssText("stylesheet.css", stream, Encoding.UTF8);
        wkbResult.WorkbookCssResourcesList.Add(css);

        return DocumentFactory2.EnumerateUsedWorksheet(wkbResult, null);
    }

    /// <summary>
    /// Declares methods of <see cref="IStreamProvider"/> interface - to collect resources,
    /// which are exported together with CSS/HTML. Virtual files are virtually loaded into <see cref="MemoryStream"/> instances
    /// and stored in provided dictionaries: <see cref="images"/> and <see cref="fonts"/>
    /// </summary>
    private sealed class ResourceStreamProvider : IStreamProvider
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly Dictionary<string, MemoryStream> images;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly Dictionary<string, MemoryStream> fonts;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly MemoryStream cssTextStream;

        internal ResourceStreamProvider(Dictionary<string, MemoryStream> images, Dictionary<string, MemoryStream> fonts, MemoryStream cssTextStream)
        {
            this.images = images;
            this.fonts = fonts;
            this.cssTextStream = cssTextStream;
        }

        public void InitStream(StreamProviderOptions options)
        {
            // Resources are keyed by bare file name, so two resources with the same name in
            // different folders make Dictionary.Add throw ArgumentException.
            string pureFilename = Path.GetFileName(options.DefaultPath);
            if (pureFilename == null)
            {
                throw new InvalidOperationException(string.Format("Internal error - cannot extract filename from path '{0}'", options.DefaultPath));
            }

            IResourceType type = ResourceTypeDetector.DetectTypeFromFilename(pureFilename);
            if (type == null)
            {
                throw new InvalidOperationException(string.Format("Internal error - cannot detect resource type from filename '{0}'", pureFilename));
            }

            // For CSS files this new stream is replaced by the shared CSS stream, so successive
            // CSS files are written one after another into it.
            MemoryStream stream = new MemoryStream();
            options.Stream = stream;
            if (type is ImageType)
            {
                this.images.Add(pureFilename, stream);
            }
            else if (type is FontType)
            {
                this.fonts.Add(pureFilename, stream);
            }
            else if (type is TextType)
            {
                // Only text file names ending in css, in any case, are accepted; any other text
                // resource throws.
                if (pureFilename.EndsWith("css", StringComparison.OrdinalIgnoreCase))
                {
                    options.Stream = this.cssTextStream;
                }
                else
                {
                    throw new InvalidOperationException(string.Format("Internal error - textual resources of type '{0}' (filename '{1}') are not supported", 
                        ((TextType)type).FormalName, pureFilename));
                }
            }
            else
            {
                throw new InvalidOperationException(string.Format("Internal error - unknown resource type {0} - {1}", type.FormalName, type.FileExtension));
            }
        }

        /// <summary>
        /// Nothing is closed here, so the memory streams stay readable when ExportWorksheet reads
        /// them after Save returns.
        /// </summary>
        public void CloseStream(StreamProviderOptions options)
        {
        }
    }
}
