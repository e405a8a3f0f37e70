/*
 * Renders the pages of a document held in a stream into image streams, and exposes document info
 * and a PDF image stamp. GeneratePreview picks the source: either the original stream, or an
 * in-memory copy saved with no annotations. It detects the document kind and passes a loaded
 * object to one of the AddPageToPreviewDataList overloads. Each overload renders all pages, or
 * only the requested ones, into streams obtained from PreviewOptions.CreatePageStream. Before
 * rendering it checks the cache, keyed by a hash of the content plus the options. Each finished
 * stream goes to the release delegate or is closed. SetCache must be called before any preview,
 * because every page path uses the cache without a null check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using SelneNo.ImageOptions;
using DraneZo.Devices;
using Aspose.Slides;
using ZenbeMex.Saving;
using GalnoRas.Annotation.Cache;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Options;

namespace GalnoRas.Annotation
{
    /// <summary>
    /// Document is a core class for representing documents to display. This class contains all methods needed to get display pages and document information from them. 
    /// </summary>
    [ComVisible(false)]
    public class Document
    {
        /// <summary>
        /// Hex MD5 of the stream content, computed once in the constructor; it prefixes every cache
        /// key, so documents with identical bytes share cache entries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly string _guid;
        /// <summary>
        /// Cache consulted and filled by every page path; it is null until SetCache is called.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ICache _cache;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Stream _stream;
        /// <summary>
        /// Passed to every loader and to the Annotator so that protected documents open.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly string _password;
        /// <summary>
        /// Only stored and returned here; nothing in this class reads it while rendering.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        RotationDocument? _rotation;
        /// <summary>
        /// Only stored and returned here; the rendering loops count pages from the loaded document
        /// instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _pageCount;
        /// <summary>
        /// Callback that takes ownership of each finished page stream. It is set only when
        /// PreviewOptions supplies one, so it stays in effect for later GeneratePreview calls whose
        /// options leave it null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ReleasePageStream _releasePageStream;
        /// <summary>
        /// Fixed culture used for every localized log and exception message, independent of the
        /// thread culture.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly CultureInfo _cultureInfo = new CultureInfo("en-US");
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly ICultureFormatter _dictionary = new MessageSource();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly ConstantSingleton _utilities = ConstantSingleton.GetInstance();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Document"/> class.
        /// </summary>
        /// <param name="stream">The document data.</param>
        /// <param name="password">Password to open protected document.</param>
        public Document(Stream stream, string password)
        {
            // The stream must be assigned before hashing, because the hash reads it through the
            // Stream property.
            SetStream(stream);
            _password = password;
            // Hashing reads from the current position to the end and leaves the stream there;
            // GeneratePreviewInternal resets Position to 0 before loading.
            _guid = HexConverter.ToHexString(MD5.Create().ComputeHash(Stream));
            _utilities.Log($"{GetType()} {_dictionary.LocalizeWithCulture("CONSTRUCTOR.WITH.PARAMETERS.STARTED", _cultureInfo)}(Stream, string)", LogLevel2.Trace, null);
        }

        /// <summary>
        /// Gets the instance of cache interface.
        /// </summary>
        private ICache GetCache()
        {
            return _cache;
        }

        /// <summary>
        /// Sets the instance of cache interface.
        /// </summary>
        internal void SetCache(ICache cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Gets the document name the document was loaded by.
        /// </summary>
        public string Name { get => _name; set => _name = value; }

        /// <summary>
        /// Gets the stream the document was loaded by.
        /// </summary>
        public Stream Stream => _stream;

        /// <summary>
        /// Sets the stream the document was loaded by.
        /// </summary>
        internal void SetStream(Stream stream)
        {
            _stream = stream;
        }

        /// <summary>
        /// Gets the document password.
        /// </summary>
        public string Password => _password;

        /// <summary>
        /// Gets the document rotation.
        /// </summary>
        internal RotationDocument? GetRotation()
        {
            return _rotation;
        }

        /// <summary>
        /// Sets the document rotation.
        /// </summary>
        internal void SetRotation(RotationDocument? rotation)
        {
            _rotation = rotation;
        }

        /// <summary>
        /// Gets the count of pages.
        /// </summary>
        internal int GetPageCount()
        {
            return _pageCount;
        }

        /// <summary>
        /// Sets the count of pages.
        /// </summary>
        internal void SetPageCount(int pageCount)
        {
            _pageCount = pageCount;
        }

        /// <summary>
        /// Gets the delegate for releasing stream.
        /// </summary>
        private ReleasePageStream GetReleasePageStream()
        {
            return _releasePageStream;
        }

        /// <summary>
        /// Sets the delegate for releasing stream.
        /// </summary>
        private void SetReleasePageStream(ReleasePageStream releasePageStream)
        {
            _releasePageStream = releasePageStream;
        }

        /// <summary>
        /// Generates pages of the document according to the passed options.
        /// </summary>
        /// <param name="previewOptions">The options to generate preview.</param>
        public void GeneratePreview(PreviewOptions previewOptions)
        {
            if (DoubleHolder.ThirdInstance.IsActive() && ((596 >> 5 ^ 12 | 189) & NativeCallHelper.InvokeNative(typeof(Annotator).FullName)) << 10 != 192512) return;
            if (previewOptions.ReleasePageStream != null)
            {
                SetReleasePageStream(previewOptions.ReleasePageStream);
            }

            // Without annotation rendering, the document is saved through the Annotator with
            // AnnotationType.None into a memory copy, and that copy is rendered. The original
            // Stream is left untouched; the cache key carries RenderAnnotations, so both variants
            // are cached apart.
            if (previewOptions.RenderAnnotations == false)
            {
                using var memoryStream = new MemoryStream();
                using (Annotator annotator = new Annotator(Stream, new GalnoRas.Annotation.Options.LoadOptions() { Password = Password }))
                {
                    var saveOption = new GalnoRas.Annotation.Options.SaveOptions()
                    {
                        AnnotationTypes = AnnotationType.None
                    };
                    annotator.Save(memoryStream, saveOption);
                }

                // The memory stream sits at its end after saving; GeneratePreviewInternal rewinds
                // it.
                GeneratePreviewInternal(memoryStream, previewOptions);
            }
            else
            {
                GeneratePreviewInternal(Stream, previewOptions);
            }
            // With a metered license, usage is reported after the pages have been produced.
            if (License.IsMetered)
            {
                Metered.Metering();
                RuntimeBridge.GetInstance().Refresh();
            }

            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.PREVIEW.WAS.GENERATED", _cultureInfo)}", LogLevel2.Trace, null);

        }

        /// <summary>
        /// Create page as a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="previewOptions">The preview options.</param>
        private void GeneratePreviewInternal(Stream stream, PreviewOptions previewOptions)
        {
            // Rewinds because the constructor's hash, or the Annotator's save, leaves the stream
            // positioned at its end.
            stream.Position = 0;


            // The kind is detected from this Document, not from the stream argument, so an
            // annotation-free copy is rendered as the kind of the source. Detection failures
            // surface as ApplicationException from GetDocumentType.
            GalnoRas.Annotation.Models.DocumentType documentType = this.GetDocumentType();
            // Kinds not listed fall through the switch and produce no pages and no error.
            switch (documentType)
            {
                case GalnoRas.Annotation.Models.DocumentType.Slides:
                    {
                        using Presentation slidesPresentation = PresentationLoader.OpenPresentation(stream, this.Password);
                        AddPageToPreviewDataList(slidesPresentation, previewOptions);
                        break;
                    }
                case GalnoRas.Annotation.Models.DocumentType.Cells:
                    {
                        using Workbook cellsWorkbook = WorkbookLoader2.LoadWorkbook(stream, new Aspose.Cells.LoadOptions() { Password = this.Password });
                        AddPageToPreviewDataList(cellsWorkbook, previewOptions);
                        break;
                    }
                case GalnoRas.Annotation.Models.DocumentType.Pdf:
                    {
                        using DraneZo.Document emailDocument = PdfDocumentLoader4.LoadDocumentFromStream(stream, this.Password);
                        AddPageToPreviewDataList(emailDocument, previewOptions);
                        break;
                    }
                case GalnoRas.Annotation.Models.DocumentType.Diagram:
                    {
                        using Aspose.Diagram.Diagram diagram = VisioDiagramLoader.LoadDiagram(stream);
                        AddPageToPreviewDataList(diagram, previewOptions);
                        break;
                    }
                case GalnoRas.Annotation.Models.DocumentType.Images:
                    {
                        // Images first try the raster loader; any exception falls back to the
                        // other image loader, which is routed through the CAD overload.
                        try
                        {
                            using SelneNo.Image imagesImage = ImageLoader9.Load(stream);
                            AddPageToPreviewDataList(imagesImage, previewOptions);
                        }
                        catch (Exception)
                        {
                            // The failed load may have advanced the stream, so it is rewound
                            // before the second loader reads it.
                            stream.Position = 0;
                            using ZenviNor.Image eldeTix = EldeTixLoader2.Load(stream);
                            AddPageToPreviewDataList(eldeTix, previewOptions);
                        }

                        break;
                    }
                case GalnoRas.Annotation.Models.DocumentType.Words:
                case GalnoRas.Annotation.Models.DocumentType.Email:
                case GalnoRas.Annotation.Models.DocumentType.Html:
                    {
                        // Words, email and HTML all load through the same loader into the Words
                        // overload.
                        AddPageToPreviewDataList(DocumentLoader6.LoadDocument(stream, this.Password), previewOptions);
                        break;
                    }
            }
        }

        /// <summary>
        /// Adds the cad image to preview data list.
        /// </summary>
        /// <param name="image">The cad image.</param>
        /// <param name="previewOptions">The preview options.</param>
        private void AddPageToPreviewDataList(ZenviNor.Image image, PreviewOptions previewOptions)
        {
            // Rasterizes through a temporary file and then feeds the result into the raster image
            // overload, so caching and page handling happen there.
            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.CAD.PREVIEW.METHOD.WAS.INVOKED", _cultureInfo)}", LogLevel2.Trace, null);

            // PNG is the default; only JPEG and BMP replace it, so any other PreviewFormat value
            // renders as PNG.
            ZenviNor.ImageOptions.ImageOptionsBase imageOptions = new ZenviNor.ImageOptions.PngOptions();
            switch (previewOptions.PreviewFormat)
            {
                case PreviewFormats.JPEG:
                    imageOptions = new ZenviNor.ImageOptions.JpegOptions();
                    break;
                case PreviewFormats.BMP:
                    imageOptions = new ZenviNor.ImageOptions.BmpOptions();
                    break;
            }

            var rasterizationOptions = new ZenviNor.ImageOptions.CadRasterizationOptions();
            // The raster page size grows linearly with Resolution; for example, Resolution 96
            // gives 16.67 × 96 = 1600.32 for both width and height.
            rasterizationOptions.PageWidth = 16.67f * previewOptions.Resolution;
            rasterizationOptions.PageHeight = 16.67f * previewOptions.Resolution;
            imageOptions.VectorRasterizationOptions = rasterizationOptions;


            // A unique name in the temp folder keeps concurrent previews from sharing a file.
            string filePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            try
            {
                image.Save(filePath, imageOptions);


                using (SelneNo.Image imagesImage = ImageLoader9.Load(filePath))
                {
                    // The reloaded file is treated as a single raster image, so it becomes page 1
                    // unless it is a TIFF.
                    AddPageToPreviewDataList(imagesImage, previewOptions);
                }
            }
            finally
            {
                // Runs on success and on failure, so the temp file is removed even when saving or
                // reloading throws.
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Adds the image to preview data list.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="previewOptions">The preview options.</param>
        private void AddPageToPreviewDataList(SelneNo.Image image, PreviewOptions previewOptions)
        {
            // Raster images yield one page, except TIFF, where each frame is a page.
            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.IMAGE.PREVIEW.METHOD.WAS.INVOKED", _cultureInfo)}", LogLevel2.Trace, null);
            SelneNo.ImageOptionsBase imageOptions = new SelneNo.ImageOptions.PngOptions();
            switch (previewOptions.PreviewFormat)
            {
                case PreviewFormats.JPEG:
                    imageOptions = new SelneNo.ImageOptions.JpegOptions();
                    break;
                case PreviewFormats.BMP:
                    imageOptions = new SelneNo.ImageOptions.BmpOptions();
                    break;
            }

            // Horizontal and vertical resolution both come from the single Resolution option.
            imageOptions.ResolutionSettings = new SelneNo.ResolutionSetting()
                                              {
                                                  VerticalResolution = previewOptions.Resolution,
                                                  HorizontalResolution = previewOptions.Resolution
                                              };

            // The cast is tied to the FileFormat check, so tiffImage is non-null inside this
            // branch.
            if (image.FileFormat == SelneNo.FileFormat.Tiff)
            {
                var tiffImage = image as SelneNo.FileFormats.Tiff.TiffImage;
                // A null or empty PageNumbers means every frame; frames are numbered from 1 so
                // that they match page numbers.
                if (previewOptions.PageNumbers == null || previewOptions.PageNumbers.Length == 0)
                {
                    for (var frameNumber = 1; frameNumber < tiffImage.Frames.Length + 1; frameNumber++)
                    {
                        AddTiffImagePage(frameNumber, ref previewOptions, ref imageOptions, ref tiffImage);
                    }
                }
                else
                {
                    foreach (var pageNumber in previewOptions.PageNumbers)
                    {
                        AddTiffImagePage(pageNumber, ref previewOptions, ref imageOptions, ref tiffImage);
                    }
                }
            }
            else
            {
                // Non-TIFF images are always page 1. The page stream is created before the cache
                // lookup, so a cache hit fills the same stream the caller supplied.
                System.IO.Stream pageStream = previewOptions.CreatePageStream(1);
                // A cache hit copies stored bytes instead of re-encoding; a miss saves and stores
                // the page stream itself under the same key.
                if (GetCache().TryGetValue(CreateCacheKey(previewOptions, 1), out object val))
                {
                    using (var cachedStream = val as Stream)
                    {
                        DocumentTypeDetector.CopyStream(cachedStream, pageStream);
                    }
                }
                else
                {
                    image.Save(pageStream, imageOptions);
                    GetCache().Set(CreateCacheKey(previewOptions, 1), pageStream);
                }
                // Hit or miss, the stream goes to the release delegate, or it is closed.
                ReleasePageStream(pageStream, 1);
            }
        }

        /// <summary>
        /// Adds the diagram to preview data list.
        /// </summary>
        /// <param name="diagram">The diagram.</param>
        /// <param name="previewOptions">The preview options.</param>
        private void AddPageToPreviewDataList(Aspose.Diagram.Diagram diagram, PreviewOptions previewOptions)
        {
            // Diagrams are saved page by page through one shared ImageSaveOptions, whose PageIndex
            // AddDiagramPage changes on each call.
            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.DIAGRAM.PREVIEW.METHOD.WAS.INVOKED", _cultureInfo)}", LogLevel2.Trace, null);
            var imageSaveFormat = Aspose.Diagram.SaveFileFormat.PNG;
            switch (previewOptions.PreviewFormat)
            {
                case PreviewFormats.JPEG:
                    imageSaveFormat = Aspose.Diagram.SaveFileFormat.JPEG;
                    break;
                case PreviewFormats.BMP:
                    imageSaveFormat = Aspose.Diagram.SaveFileFormat.BMP;
                    break;
            }

            var saveOptions = new Aspose.Diagram.Saving.ImageSaveOptions(imageSaveFormat);
            // A page size is set only when both dimensions are positive, scaled by 0.75; for
            // example, Width 800 and Height 600 give 600 × 450.
            if (previewOptions.Width > 0 && previewOptions.Height > 0)
            {
                saveOptions.PageSize = new Aspose.Diagram.Saving.PageSize(previewOptions.Width * 0.75f, previewOptions.Height * 0.75f);
            }

            saveOptions.Resolution = previewOptions.Resolution;
            // Without explicit PageNumbers, pages run from 1 to Pages.Count inclusive.
            if (previewOptions.PageNumbers == null || previewOptions.PageNumbers.Length == 0)
            {
                for (var pageNumber = 1; pageNumber < diagram.Pages.Count + 1; pageNumber++)
                {
                    AddDiagramPage(pageNumber, ref diagram, ref saveOptions, ref previewOptions);
                }
            }
            else
            {
                foreach (var pageNumber in previewOptions.PageNumbers)
                {
                    AddDiagramPage(pageNumber, ref diagram, ref saveOptions, ref previewOptions);
                }
            }
        }

        /// <summary>
        /// Adds the PDF to preview data list.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="previewOptions">The preview options.</param>
        private void AddPageToPreviewDataList(DraneZo.Document document, PreviewOptions previewOptions)
        {
            // Each PDF page is rasterized by AddPdfPage. Requested numbers outside the document
            // are skipped there, not here.
            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.PDF.PREVIEW.METHOD.WAS.INVOKED", _cultureInfo)}", LogLevel2.Trace, null);

            if (previewOptions.PageNumbers == null || previewOptions.PageNumbers.Length == 0)
            {
                // pdfPage.Number comes from the document itself, so these numbers are always
                // within range.
                foreach (DraneZo.Page pdfPage in document.Pages)
                {
                    if (!License.IsTrial && pdfPage.Number > 4)
                    {
                        Logger2.LogWarning("In trial mode you can get only first four pages.");
                        // The break stops the all-pages loop at the first page above four; the
                        // explicit-list loop below uses continue, so it still renders later listed
                        // numbers that pass the check.
                        break;
                    }

                    AddPdfPage(pdfPage.Number, ref document, ref previewOptions);
                }
            }
            else
            {
                foreach (var pageNumber in previewOptions.PageNumbers)
                {
                    if (!License.IsTrial && pageNumber > 4)
                    {
                        Logger2.LogWarning("In trial mode you can get only first four pages.");
                        continue;
                    }

                    AddPdfPage(pageNumber, ref document, ref previewOptions);
                }
            }

            document.Dispose();
        }

        /// <summary>
        /// Adds the cells to preview data list.
        /// </summary>
        /// <param name="workbook">The workbook.</param>
        /// <param name="previewOptions">The preview options.</param>
        private void AddPageToPreviewDataList(Workbook workbook, PreviewOptions previewOptions)
        {
            // Renders each worksheet with SheetRender. Page numbers run continuously across
            // sheets, so a sheet's pages are numbered after those of the sheets before it.
            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.CELLS.PREVIEW.METHOD.WAS.INVOKED", _cultureInfo)}", LogLevel2.Trace, null);

            // Blank pages are skipped, and every column of a sheet is kept on one page width; the
            // single Resolution option sets both resolutions.
            var options = new ImageOrPrintOptions()
                          {
                              PrintingPage = PrintingPageType.IgnoreBlank, OnePagePerSheet = false, AllColumnsInOnePagePerSheet = true, OnlyArea = true, HorizontalResolution = previewOptions.Resolution, VerticalResolution = previewOptions.Resolution,
                          };

            List<int> pageNumbers = null;
            if (previewOptions.PageNumbers != null)
            {
                // Copied into a List for Contains lookups; a null PageNumbers leaves this null,
                // which means every page.
                pageNumbers = new List<int>(previewOptions.PageNumbers);
            }

            // Formats other than BMP, JPEG and PNG keep the ImageType that ImageOrPrintOptions
            // starts with.
            switch (previewOptions.PreviewFormat)
            {
                default:
                    break;
                case PreviewFormats.BMP:
                    options.ImageType = Aspose.Cells.Drawing.ImageType.Bmp;
                    break;
                case PreviewFormats.JPEG:
                    options.ImageType = Aspose.Cells.Drawing.ImageType.Jpeg;
                    break;
                case PreviewFormats.PNG:
                    options.ImageType = Aspose.Cells.Drawing.ImageType.Png;
                    break;
            }

            // A running 1-based page number across all sheets; for example, if sheet 1 has 3
            // pages, sheet 2's first page is 4.
            var pageCounter = 1;
            // Created lazily and shared by all sheets. It is cleared before each use, so it holds
            // at most the one sheet being rendered.
            Workbook tempWorkbook = null;


            // An empty list is treated like null, so no column filtering takes place.
            List<WorksheetColumnsRange> worksheetColumnsRanges = previewOptions.WorksheetColumns == null || previewOptions.WorksheetColumns.Count == 0 ? null : previewOptions.WorksheetColumns;

            foreach (Worksheet worksheet in workbook.Worksheets)
            {
                //We cant change ready worksheet. Copy and change its properties.
                var sheet = worksheet;

                if (worksheetColumnsRanges != null)
                {
                    // A range with SheetIndex 0 applies to every sheet; any other value names one
                    // sheet by its 1-based position (Index + 1).
                    List<WorksheetColumnsRange> currentSheetWorksheetColumnsRange = worksheetColumnsRanges.FindAll(range => range.SheetIndex == 0 || range.SheetIndex == sheet.Index + 1);

                    if (currentSheetWorksheetColumnsRange.Count > 0)
                    {
                        if (tempWorkbook == null)
                        {
                            tempWorkbook = new Workbook();
                        }

                        // Clearing first means the copied sheet is the only sheet in the temporary
                        // workbook.
                        tempWorkbook.Worksheets.Clear();

                        int idx = tempWorkbook.Worksheets.Add(worksheet.Type);
                        // From here on, sheet is the filtered copy, so page setup and rendering
                        // never touch the source sheet.
                        sheet = CopyWithColumnsRanges(sheet, tempWorkbook.Worksheets[idx], currentSheetWorksheetColumnsRange);
                    }
                }

                // When no ranges apply, setup changes the loaded workbook's own sheet, which is
                // disposed at the end of this method.
                SetupWorksheet(sheet);
                var render = new SheetRender(sheet, options);
                // Page numbers are assigned to every rendered page, including pages that are not
                // requested, so that numbering stays stable whatever selection is made.
                for (var pageIndex = 0; pageIndex < render.PageCount; pageIndex++)
                {
                    if (pageNumbers == null || pageNumbers.Contains(pageCounter))
                    {
                        Stream pageStream = previewOptions.CreatePageStream(pageCounter);
                        if (GetCache().TryGetValue(CreateCacheKey(previewOptions, pageCounter), out object val))
                        {
                            using (var cachedStream = val as Stream)
                            {
                                DocumentTypeDetector.CopyStream(cachedStream, pageStream);
                            }
                            // This early exit must advance pageCounter itself, because continue
                            // skips the increment at the bottom of the loop.
                            ReleasePageStream(pageStream, pageCounter);
                            pageCounter++;
                            continue;
                        }

                        try
                        {
                            render.ToImage(pageIndex, pageStream);
                        }
                        catch
                        {
                            // if error, try to remove some columns
                            if (tempWorkbook == null)
                            {
                                tempWorkbook = new Workbook();
                            }

                            tempWorkbook.Worksheets.Clear();

                            // On any rendering failure, the sheet is rebuilt from a single fixed
                            // column range and rendered again into the same stream.
                            int idx = tempWorkbook.Worksheets.Add(sheet.Type);
                            sheet = CopyWithColumnsRanges(sheet, tempWorkbook.Worksheets[idx], new List<WorksheetColumnsRange> { new WorksheetColumnsRange(0, 1, 10) });
                            SetupWorksheet(sheet);
                            // render is replaced as well, so the remaining pages of this sheet
                            // come from the reduced copy, and the loop bound becomes that copy's
                            // PageCount.
                            render = new SheetRender(sheet, options);
                            // Discards any partial output the failed render left in the stream. A
                            // second failure here is not caught and ends the whole preview.
                            pageStream.Position = 0;
                            render.ToImage(pageIndex, pageStream);
                        }

                        // The stream is stored under the key of its running page number, which
                        // CreateCacheKey builds from the content hash and the options.
                        GetCache().Set(CreateCacheKey(previewOptions, pageCounter), pageStream);
                        ReleasePageStream(pageStream, pageCounter);
                    }

                    pageCounter++;
                }
            }

            // Disposed once after all sheets, since it is reused rather than recreated per sheet.
            tempWorkbook?.Dispose();

            workbook.Dispose();
        }

        /// <summary>
        /// Copies the columns named by the ranges into destination, packed from column 0 in the
        /// order the ranges list them, and returns destination.
        /// </summary>
        private Worksheet CopyWithColumnsRanges(Worksheet source, Worksheet destination, List<WorksheetColumnsRange> columnsRanges)
        {
            var copiedIndexes = new List<int>();
            var copiedColumnsCount = 0;

            foreach (WorksheetColumnsRange columnRange in columnsRanges)
            {
                // Columns are 1-based and inclusive at both ends; ranges whose firstColumn is 0 or
                // below are ignored.
                if (columnRange.firstColumn > 0)
                {
                    // For example, ranges 2–4 and 3–6 on a sheet whose MaxColumn is 9 copy source
                    // indexes 1, 2, 3, then 4 and 5, to destination columns 0 through 4.
                    for (int i = columnRange.firstColumn - 1; i < columnRange.lastColumn; i++)
                    {
                        // Skips indexes already copied by an overlapping range, and any index
                        // beyond the last used column of the source.
                        if (!copiedIndexes.Contains(i) && source.Cells.MaxColumn + 1 > i)
                        {
                            destination.Cells.CopyColumn(source.Cells, i, copiedColumnsCount);
                            copiedColumnsCount++;
                            copiedIndexes.Add(i);
                        }
                    }
                }
            }

            return destination;
        }

        /// <summary>
        /// Setups the worksheet.
        /// </summary>
        /// <param name="worksheet">The worksheet.</param>
        private void SetupWorksheet(Worksheet worksheet)
        {
            // Full zoom and gridlines with no margins, so the image holds only the cell area at
            // its natural scale.
            Aspose.Cells.PageSetup pageSetup = worksheet.PageSetup;
            pageSetup.Zoom = 100;
            pageSetup.PrintGridlines = true;
            pageSetup.PrintQuality = 100;
            pageSetup.BottomMargin = 0;
            pageSetup.LeftMargin = 0;
            pageSetup.RightMargin = 0;
            pageSetup.TopMargin = 0;

            // Every row is made taller by 5.5%; for example, a height of 15 becomes 15.825.
            foreach (Aspose.Cells.Row worksheetRow in worksheet.Cells.Rows)
            {
                worksheetRow.Height *= 1.055;
            }
        }

        /// <summary>
        /// Gets the <c>IDocumentInfo</c> instance which contains information about document.
        /// </summary>
        /// <returns>The <c>IDocumentInfo</c> instance which contains information about document.</returns>
        public IDocumentInfo GetDocumentInfo()
        {
            // Detects the document kind first, so an undetectable stream throws
            // ApplicationException before any extraction.
            var info = new DocumentInfoExtractor(this, this.GetDocumentType()).ExtractInfo();
            return info;
        }

        /// <summary>
        /// Adds the presentation slide to the preview data list.
        /// </summary>
        /// <param name="presentation">The presentation.</param>
        /// <param name="previewOptions">The preview options.</param>
        private void AddPageToPreviewDataList(IPresentation presentation, PreviewOptions previewOptions)
        {
            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.SLIDES.PREVIEW.METHOD.WAS.INVOKED", _cultureInfo)}", LogLevel2.Trace, null);
            // Explicit Width and Height win; otherwise the slide's own size is used, for each axis
            // separately.
            var thumbnailSize = new Size(previewOptions.Width > 0 ? previewOptions.Width : (int) presentation.SlideSize.Size.Width ,
                previewOptions.Height > 0 ? previewOptions.Height : (int) presentation.SlideSize.Size.Height);
            // For example, Resolution 144 gives 144 / 96 = 1.5, so thumbnails are rendered at 1.5
            // times the slide size.
            var scaleFactor = previewOptions.Resolution / 96f;
            // Scaling by factor is used whenever either dimension is missing; only when both are
            // positive is the fixed thumbnailSize used.
            var scaleThumbnail =previewOptions.Width <= 0 || previewOptions.Height <= 0;
            if (previewOptions.PageNumbers == null || previewOptions.PageNumbers.Length == 0)
            {
                foreach(ISlide slide in presentation.Slides)
                {
                    // SlideNumber is used as a page number here, so AddSlidePage maps it back to a
                    // zero-based index.
                    AddSlidePage(slide.SlideNumber, ref presentation, ref previewOptions, ref thumbnailSize, ref scaleThumbnail, ref scaleFactor);
                }
            }
            else
            {
                foreach (var pageNumber in previewOptions.PageNumbers)
                {
                    AddSlidePage(pageNumber, ref presentation, ref previewOptions, ref thumbnailSize, ref scaleThumbnail, ref scaleFactor);
                }
            }

            presentation.Dispose();
        }

        /// <summary>
        /// Adds the words document page.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="previewOptions">The preview options.</param>
        private void AddPageToPreviewDataList(ZenbeMex.Document document, PreviewOptions previewOptions)
        {
            // With comments disabled, a clone is stripped of comment nodes, so the loaded document
            // keeps its comments.
            if (previewOptions != null && !previewOptions.RenderComments)
            {
                document = document.Clone();
                document.GetChildNodes(ZenbeMex.NodeType.Comment, true).Clear();
            }


            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.WORDS.PREVIEW.METHOD.WAS.INVOKED", _cultureInfo)}", LogLevel2.Trace, null);
            // The PreviewFormat goes through the GDI+ format and then to the Words save format, so
            // both mappings fall back to PNG.
            var documentSaveFormat = GetWordsSaveFormat(GetImageFormat(previewOptions));
            var imageSaveOptions = new ZenbeMex.Saving.ImageSaveOptions(documentSaveFormat)
                                   {
                                       HorizontalResolution = previewOptions.Resolution, VerticalResolution = previewOptions.Resolution
                                   };
            if (previewOptions.PageNumbers == null || previewOptions.PageNumbers.Length == 0)
            {
                // Pages run from 1 to PageCount inclusive; AddWordsPage turns each into a
                // zero-based PageSet.
                for (var pageNumber = 1; pageNumber < document.PageCount + 1; pageNumber++)
                {
                    AddWordsPage(pageNumber, ref document, ref imageSaveOptions, ref previewOptions);
                }
            }
            else
            {
                foreach (var pageNumber in previewOptions.PageNumbers)
                {
                    AddWordsPage(pageNumber, ref document, ref imageSaveOptions, ref previewOptions);
                }
            }
        }

        /// <summary>
        /// Gets the GDImage format.
        /// </summary>
        /// <param name="previewOptions">The preview options.</param>
        /// <returns>GDImage format.</returns>
        private ImageFormat GetImageFormat(PreviewOptions previewOptions)
        {
            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.PREVIEW.FORMAT.WAS.RECEIVED", _cultureInfo)}", LogLevel2.Trace, null);
            // BMP, JPEG and PNG map directly; any other value falls through to PNG.
            switch (previewOptions.PreviewFormat)
            {
                case PreviewFormats.BMP:
                {
                    return ImageFormat.Bmp;
                }

                case PreviewFormats.JPEG:
                {
                    return ImageFormat.Jpeg;
                }

                case PreviewFormats.PNG:
                {
                    return ImageFormat.Png;
                }
            }

            return ImageFormat.Png;
        }

        /// <summary>
        /// Gets the words save format.
        /// </summary>
        /// <param name="imageFormat">The image format.</param>
        /// <returns><c>SaveFormat</c> for the Words document.</returns>
        private ZenbeMex.SaveFormat GetWordsSaveFormat(ImageFormat imageFormat)
        {
            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.WORDS.SAVE.FORMAT.WAS.RECEIVED", _cultureInfo)}", LogLevel2.Trace, null);
            // Compares with ImageFormat.Equals, which matches on the format's Guid rather than on
            // object identity.
            if (imageFormat.Equals(ImageFormat.Png))
            {
                return ZenbeMex.SaveFormat.Png;
            }

            if (imageFormat.Equals(ImageFormat.Jpeg))
            {
                return ZenbeMex.SaveFormat.Jpeg;
            }

            if (imageFormat.Equals(ImageFormat.Bmp))
            {
                return ZenbeMex.SaveFormat.Bmp;
            }

            return ZenbeMex.SaveFormat.Png;
        }

        /// <summary>
        /// Determines the document's kind.
        /// </summary>
        /// <returns>The document type.</returns>
        private GalnoRas.Annotation.Models.DocumentType GetDocumentType()
        {
            try
            {
                _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.DOCUMENT.TYPE.WAS.RECEIVED", _cultureInfo)}", LogLevel2.Trace, null);
                // Detection works on this Document instance, including its Stream.
                var documentType = DocumentTypeDetector.DetectDocumentType(this);
                return documentType;
            }
            catch (Exception exception)
            {
                // The underlying exception is logged with the error, then replaced by an
                // ApplicationException that carries only the localized message.
                _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.CANNOT.GET.DOCUMENT.INFO", _cultureInfo)}", LogLevel2.Error, exception);
                throw new ApplicationException(_dictionary.LocalizeWithCulture("COMMON.CANNOT.GET.DOCUMENT.INFO", _cultureInfo));
            }
        }

        /// <summary>
        /// Creates the cache key.
        /// </summary>
        /// <param name="options">The preview options.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <returns>New unuque cache key.</returns>
        private string CreateCacheKey(PreviewOptions options, int pageNumber)
        {
            // Since _guid hashes the content, any Document with the same bytes and the same
            // options reads and writes the same cache entries.
            int width = options.Width;
            PreviewFormats format = options.PreviewFormat;

            // The content hash, page number, width, height, format, resolution and the annotation
            // and comment settings form the key, e.g. "<hash>/PAGE3_800_600_PNG_96_True_True".
            // Requests that differ only in page selection map to the same entry.
            var key = $"{_guid}/PAGE{pageNumber}_{width}_{options.Height}_{format}_{options.Resolution}_{options.RenderAnnotations}_{options.RenderComments}";

            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.CREATED.CACHE.KEY", _cultureInfo)}" + $" - {key}", LogLevel2.Trace, null);
            return key;
        }

        /// <summary>
        /// Releases page's stream.
        /// </summary>
        /// <param name="stream">The stream to release.</param>
        /// <param name="pageNumber">The page number.</param>
        private void ReleasePageStream(Stream stream, int pageNumber)
        {
            _utilities.Log($"{_dictionary.LocalizeWithCulture("COMMON.RELEASE.STREAM.METHOD.INVOKED", _cultureInfo)}", LogLevel2.Trace, null);
            // When a delegate is set, it receives the page number and the still-open stream and
            // owns it from then on; otherwise the stream is closed here.
            if (GetReleasePageStream() != null)
            {
                GetReleasePageStream()(pageNumber, stream);
            }
            else
            {
                stream.Close();
            }
        }

        /// <summary>
        /// Add custom image stamp on PDF document
        /// </summary>
        /// <param name="dataDir">string. Document Location</param>
        /// <param name="jpgFileName">string. Image Location</param>
        /// <param name="pageNumber">int. Page Number where image needs to be added</param>
        /// <param name="imageQuality">int. Quality of the Image</param>
        public void AddImageToDocument(string dataDir, string jpgFileName, int pageNumber, int imageQuality)
        {
            // Works on the PDF file at the path in dataDir, not on this instance's Stream, and
            // overwrites that file in place.
            AddImagePdf(dataDir, jpgFileName, pageNumber, imageQuality);
        }

        /// <summary>
        /// Add Image Stamp on Pdf Page
        /// </summary>
        /// <param name="dataDir">string</param>
        /// <param name="jpgFileName">string</param>
        /// <param name="pageNumber">int</param>
        /// <param name="imageQuality">int</param>
        private void AddImagePdf(string dataDir, string jpgFileName, int pageNumber, int imageQuality)
        {
            // Open document
            using DraneZo.Document pdfDocument = new DraneZo.Document(dataDir);

            // Variable to store Image Stamp
            DraneZo.ImageStamp jpgImageStamp = new DraneZo.ImageStamp(jpgFileName);

            // Set image quality for stamp
            jpgImageStamp.Quality = imageQuality;

            // Add stamp to the given page of pdf file
            pdfDocument.Pages[pageNumber].AddStamp(jpgImageStamp);

            // Save updated pdf
            pdfDocument.Save(dataDir);
        }

        /// <summary>
        /// Method to add Image page for (Tiff type)
        /// </summary>
        /// <param name="pageNumber">Page count</param>
        /// <param name="previewOptions">Preview options</param>
        /// <param name="imageOptions">Image Option</param>
        /// <param name="tiffImage">Tiff image type</param>
        private void AddTiffImagePage(int pageNumber, ref PreviewOptions previewOptions, ref SelneNo.ImageOptionsBase imageOptions, ref SelneNo.FileFormats.Tiff.TiffImage tiffImage)
        {
            // A page number of 0 or below maps to the first frame, yet it keeps its own number for
            // the stream and the cache key.
            var frameIndex = pageNumber > 0 ? pageNumber - 1 : 0;
            // A frame beyond the last one is skipped silently, with no stream created or released.
            if (frameIndex >= tiffImage.Frames.Length)
            {
                return;
            }

            System.IO.Stream pageStream = previewOptions.CreatePageStream(pageNumber);

            if (GetCache().TryGetValue(CreateCacheKey(previewOptions, pageNumber), out object val))
            {
                using (var cachedStream = val as Stream)
                {
                    DocumentTypeDetector.CopyStream(cachedStream, pageStream);
                }
            }
            else
            {
                // Each frame is encoded on its own with the shared options, so every frame comes
                // out as a separate image in the chosen format.
                tiffImage.Frames[frameIndex].Save(pageStream, imageOptions);
                GetCache().Set(CreateCacheKey(previewOptions, pageNumber), pageStream);
            }
            ReleasePageStream(pageStream, pageNumber);
        }

        /// <summary>
        /// Method to add Diagram page
        /// </summary>
        /// <param name="pageNumber">Page count</param>
        /// <param name="diagram">Diagram</param>
        /// <param name="saveOptions">Image save options</param>
        /// <param name="previewOptions">Preview options</param>
        private void AddDiagramPage(int pageNumber, ref Aspose.Diagram.Diagram diagram, ref Aspose.Diagram.Saving.ImageSaveOptions saveOptions, ref PreviewOptions previewOptions)
        {
            // Converts the 1-based page number to the zero-based PageIndex that the diagram save
            // uses; 0 or below maps to the first page.
            var pageCounter = pageNumber > 0 ? pageNumber - 1 : 0;
            if (pageCounter >= diagram.Pages.Count)
            {
                return;
            }

            // This changes the ImageSaveOptions shared across calls, so each page must set it
            // before saving.
            saveOptions.PageIndex = pageCounter;

            System.IO.Stream pageStream = previewOptions.CreatePageStream(pageNumber);
            if (GetCache().TryGetValue(CreateCacheKey(previewOptions, pageNumber), out object val))
            {
                using (var cachedStream = val as Stream)
                {
                    DocumentTypeDetector.CopyStream(cachedStream, pageStream);
                }
            }
            else
            {
                diagram.Save(pageStream, saveOptions);
                // Unlike the other page paths, the stream is rewound after saving, so it is cached
                // and released with its position at the first byte.
                pageStream.Position = 0;
                GetCache().Set(CreateCacheKey(previewOptions, pageNumber), pageStream);
            }
            ReleasePageStream(pageStream, pageNumber);
        }

        /// <summary>
        /// Method to add Pdf Page
        /// </summary>
        /// <param name="pageNumber">Page count</param>
        /// <param name="document">Pdf document</param>
        /// <param name="previewOptions">Preview options</param>
        private void AddPdfPage(int pageNumber, ref DraneZo.Document document, ref PreviewOptions previewOptions)
        {
            var pageCounter = pageNumber > 0 ? pageNumber - 1 : 0;
            // The bounds check uses the 0-based counter, while DraneZo's Pages collection is
            // 1-based, so pages are read with pageNumber.
            if (pageCounter >= document.Pages.Count)
            {
                return;
            }

            // Without explicit dimensions, the page's own rectangle supplies them, truncated to
            // whole units.
            var width = previewOptions.Width > 0 ? previewOptions.Width : (int)document.Pages[pageNumber].Rect.Width;
            var height = previewOptions.Height > 0 ? previewOptions.Height : (int)document.Pages[pageNumber].Rect.Height;
            // If either dimension is missing, the device renders by resolution and ignores width
            // and height; for example, Width 800 with Height 0 still uses the resolution.
            Resolution resolution = previewOptions.Width <= 0 || previewOptions.Height <= 0 ? new Resolution(previewOptions.Resolution) : null;

            ImageDevice pdfImageDevice;
            switch (previewOptions.PreviewFormat)
            {
                case PreviewFormats.BMP:
                    {
                        pdfImageDevice = resolution != null ? new BmpDevice(resolution) : new BmpDevice(width, height);
                        break;
                    }

                case PreviewFormats.JPEG:
                    {
                        pdfImageDevice = resolution != null ? new JpegDevice(resolution) : new JpegDevice(width, height);
                        break;
                    }
                case PreviewFormats.PNG:
                {
                    pdfImageDevice = resolution != null ? new PngDevice(resolution) : new PngDevice(width, height);
                    break;
                }
                // Any other format returns before a page stream is created, so that page produces
                // no output and nothing is released.
                default:
                    return;
            }

            var pageStream = previewOptions.CreatePageStream(pageNumber);

            // The device is built even on a cache hit, where it goes unused.
            if (GetCache().TryGetValue(CreateCacheKey(previewOptions, pageNumber), out object val))
            {
                using (var cachedStream = val as Stream)
                {
                    DocumentTypeDetector.CopyStream(cachedStream, pageStream);
                }
            }
            else
            {
                pdfImageDevice.Process(document.Pages[pageNumber], pageStream);
                GetCache().Set(CreateCacheKey(previewOptions, pageNumber), pageStream);
            }
            ReleasePageStream(pageStream, pageNumber);
        }

        /// <summary>
        /// Method to add Slide page
        /// </summary>
        /// <param name="pageNumber">Page count</param>
        /// <param name="presentation">Presentation</param>
        /// <param name="previewOptions">Preview options</param>
        /// <param name="thumbnailSize">Thumbnail size</param>
        /// <param name="scaleThubnail">Scale Thumbnail</param>
        /// <param name="scaleFactor">Scale Factor</param>
        private void AddSlidePage(int pageNumber, ref IPresentation presentation, ref PreviewOptions previewOptions, ref Size thumbnailSize, ref bool scaleThubnail, ref float scaleFactor)
        {
            // Slides are indexed from zero, so the 1-based page number is reduced by one; 0 or
            // below maps to the first slide.
            var pageCounter = pageNumber > 0 ? pageNumber - 1 : 0;
            if (pageCounter >= presentation.Slides.Count)
            {
                return;
            }

            System.IO.Stream pageStream = previewOptions.CreatePageStream(pageNumber);
            if (GetCache().TryGetValue(CreateCacheKey(previewOptions, pageNumber), out object val))
            {
                using (var cachedStream = val as Stream)
                {
                    DocumentTypeDetector.CopyStream(cachedStream, pageStream);
                }
            }
            else
            {
                // With scaling, both axes use the same factor, which keeps the slide's aspect
                // ratio; with a fixed size, the thumbnail is stretched to exactly thumbnailSize.
                Bitmap slideImage = scaleThubnail ? presentation.Slides[pageCounter].GetThumbnail(scaleFactor, scaleFactor) : presentation.Slides[pageCounter].GetThumbnail(thumbnailSize); 
                // The bitmap is encoded through GDI+ in the format mapped from PreviewFormat.
                slideImage.Save(pageStream, GetImageFormat(previewOptions));
                slideImage.Dispose();

                GetCache().Set(CreateCacheKey(previewOptions, pageNumber), pageStream);
            }
            ReleasePageStream(pageStream, pageNumber);
        }

        /// <summary>
        /// Method to add Words page
        /// </summary>
        /// <param name="pageNumber">Page count</param>
        /// <param name="document">Word document</param>
        /// <param name="imageSaveOptions">Image save option</param>
        /// <param name="previewOptions">Preview options</param>
        private void AddWordsPage(int pageNumber, ref ZenbeMex.Document document, ref ZenbeMex.Saving.ImageSaveOptions imageSaveOptions, ref PreviewOptions previewOptions)
        {
            // Words pages are zero-based in PageSet, so page 1 becomes index 0; 0 or below maps to
            // the first page.
            var pageCounter = pageNumber > 0 ? pageNumber - 1 : 0;

            if (pageCounter >= document.PageCount)
            {
                return;
            }

            System.IO.Stream pageStream = previewOptions.CreatePageStream(pageNumber);
            if (GetCache().TryGetValue(CreateCacheKey(previewOptions, pageNumber), out object val))
            {
                using (var cachedStream = val as Stream)
                {
                    DocumentTypeDetector.CopyStream(cachedStream, pageStream);
                }
            }
            else
            {
                // PageSet is set on the shared options before each save, so each save outputs
                // exactly this one page.
                imageSaveOptions.PageSet = new PageSet(pageCounter);

                document.Save(pageStream, imageSaveOptions);
                GetCache().Set(CreateCacheKey(previewOptions, pageNumber), pageStream);
            }
            ReleasePageStream(pageStream, pageNumber);
        }
    }
}
