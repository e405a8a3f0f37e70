/*
 * Opens a document from a stream or file path with the library for its format, runs one callback
 * on the opened object and returns that callback's result. Describing, rendering and measuring all
 * share this opening code and differ only in the callback. Each public entry point detects the
 * format with StreamUtils.LoadDocument, maps it to a category number, and calls the matching
 * loader with a callback taken from a small per-call context object. Every loader adds the input
 * size in megabytes to LoadOptions.TrackTotalSize once the document has opened and before the
 * callback runs. The export helpers turn chosen pages of an already open document into PNG bitmaps
 * and pass them to ImageExporter2 in one call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using Aspose.Cells;
using ZenbeMex.Saving;
using DraneZo.Devices;

/// <summary>
/// Loads documents of the supported formats and renders or measures their pages
/// </summary>
internal static partial class DocumentLoader
{
    /// <summary>
    /// Detects the format and opens the document with the loader for its category. It then fills
    /// the resulting description with the password, the format name, the extension, the stream
    /// length and, where the loader left them unset, the file dates. It returns null when the
    /// category matches no case or the callback yields null.
    /// </summary>
    public static DocumentDescription LoadDocumentDescription(Stream sourceStream, FileDescription fileDescription, string password, string path)
    {
        // The context's Describe method is the callback that each loader runs on the opened
        // document.
        var context = new LoadContext();
        context.Password = path;
        DocumentDescription documentDescription = null;
        FileFormat fileFormat = StreamUtils.LoadDocument(sourceStream, password);
        int category = new FormatCategoryMap().GetCategory(fileFormat);

        // Category 2 goes to LoadPdfDocument, 1 to LoadWordsDocument, 4 to LoadCellsWorkbook, 3 to
        // LoadSlidesDocument and 5 to LoadImageDocument. Any other value leaves
        // documentDescription null, so the method returns null.
        switch (category)
        {
            case 2:
                // Loaders return object, so this cast throws InvalidCastException if the callback
                // produced anything other than a DocumentDescription or null.
                documentDescription = (DocumentDescription)LoadPdfDocument(sourceStream, password, context.Describe);
                break;

            case 1:
                documentDescription = (DocumentDescription)LoadWordsDocument(sourceStream, password, context.Describe);
                break;

            case 4:
                documentDescription = (DocumentDescription)LoadCellsWorkbook(sourceStream, password, context.Describe);
                break;

            case 3:
                documentDescription = (DocumentDescription)LoadSlidesDocument(sourceStream, password, context.Describe);
                break;

            case 5:
                documentDescription = (DocumentDescription)LoadImageDocument(sourceStream, context.Describe);
                break;
        }

        if (documentDescription != null)
        {
            documentDescription.Password = password;
            documentDescription.FileFormat = fileFormat.ToString();
            // A non-empty extension from the caller's file description wins. Otherwise the format
            // name is lower-cased, so a format named Docx would give docx.
            documentDescription.Extension = (fileDescription != null && !string.IsNullOrEmpty(fileDescription.Extension)) ? fileDescription.Extension : fileFormat.ToString().ToLower();

            if (sourceStream != null)
            {
                // Stream.Length throws NotSupportedException on a stream that cannot seek.
                documentDescription.Size = sourceStream.Length;
            }

            if (fileDescription != null)
            {
                // DateTime.MinValue marks a date the loader did not set, so dates read from the
                // document itself take precedence over those in the file description.
                if (documentDescription.DateCreated == DateTime.MinValue)
                {
                    documentDescription.DateCreated = fileDescription.Created;
                }

                if (documentDescription.DateModified == DateTime.MinValue)
                {
                    documentDescription.DateModified = fileDescription.LastModified;
                }
            }
        }

        return documentDescription;
    }

    /// <summary>
    /// Renders one page to bytes through the same format dispatch as LoadDocumentDescription, with
    /// the page and dimensions carried to the Render callback by the context. It returns null for
    /// an unmatched category.
    /// </summary>
    public static byte[] RenderToBytes(Stream sourceStream, string password, int? width, int? height, int pageNumber)
    {
        var context = new RenderContext();
        context.StartPage = height;
        context.PageNumber = pageNumber;
        context.EndPage = width;

        byte[] data = null;
        FileFormat fileFormat = StreamUtils.LoadDocument(sourceStream, password);

        switch (new FormatCategoryMap().GetCategory(fileFormat))
        {
            case 2:
                // The callback result is cast to byte[], and a null result passes through as null.
                data = (byte[])LoadPdfDocument(sourceStream, password, context.Render);
                break;
            case 1:
                data = (byte[])LoadWordsDocument(sourceStream, password, context.Render);
                break;
            case 4:
                data = (byte[])LoadCellsWorkbook(sourceStream, password, context.Render);
                break;
            case 3:
                data = (byte[])LoadSlidesDocument(sourceStream, password, context.Render);
                break;
            case 5:
                data = (byte[])LoadImageDocument(sourceStream, context.Render);
                break;
        }

        return data;
    }

    /// <summary>
    /// Measures a page for signing through the Measure callback, with the offsets and position
    /// carried in the context. It returns an empty 0 by 0 size when the category is not matched.
    /// </summary>
    public static Size GetDocumentSize(Stream sourceStream, string password, int signIndex, double widthInCells,
        double heightInCells, PositionInCellsDocument position)
    {
        var context = new MeasureContext();
        context.PageNumber = signIndex;
        context.OffsetX = widthInCells;
        context.OffsetY = heightInCells;
        context.Position = position;

        var size = new Size(0, 0);
        FileFormat fileFormat = StreamUtils.LoadDocument(sourceStream, password);

        switch (new FormatCategoryMap().GetCategory(fileFormat))
        {
            case 2:
                size = (Size)LoadPdfDocument(sourceStream, password, context.Measure);
                break;
            case 1:
                size = (Size)LoadWordsDocument(sourceStream, password, context.Measure);
                break;
            case 4:
                size = (Size)LoadCellsWorkbook(sourceStream, password, context.Measure);
                break;
            case 3:
                // For slides, a delegate bound to the shared instance's MeasureSlide is created on
                // the first call and stored in the static field. Later calls reuse that delegate
                // rather than the per-call context.
                size = (Size)LoadSlidesDocument(sourceStream, password,
                    CachedPresentationLoader.cachedLoader ?? (CachedPresentationLoader.cachedLoader = CachedPresentationLoader.Instance.MeasureSlide));
                break;
            case 5:
                size = (Size)LoadImageDocument(sourceStream, context.Measure);
                break;
        }

        return size;
    }

    /// <summary>
    /// Generic path-based open. The file size is read before the factory runs and added to the
    /// running total only after the factory returns, so a factory that throws adds nothing. The
    /// caller owns the returned object, and nothing here disposes it.
    /// </summary>
    private static T LoadDocument<T>(string path, DocumentFactory<T> factory) where T : class
    {
        double loadOptionsKoef = PathUtility.GetFileSizeMb(path);

        var result = factory(path);
        GalnoRas.Signature.Options.LoadOptions.TrackTotalSize(loadOptionsKoef);
        return result;
    }

    /// <summary>
    /// Opens a workbook from a path, runs the action, and disposes the workbook in finally whether
    /// the action returns or throws. The result is returned after disposal, so it must not depend
    /// on the workbook staying open.
    /// </summary>
    private static object LoadCellsWorkbook(string path, DocumentAction<Workbook> action)
    {
        Workbook workbook = null;

        object result = null;

        try
        {
            double loadOptionsKoef = PathUtility.GetFileSizeMb(path);

            workbook = new Workbook(path);

            GalnoRas.Signature.Options.LoadOptions.TrackTotalSize(loadOptionsKoef);

            result = action(workbook);
        }
        finally
        {
            if (workbook != null)
            {
                workbook.Dispose();

            }
        }
        return result;
    }

    /// <summary>
    /// Path variant for words documents, using the same size tracking as the other loaders and
    /// returning the action's result as is.
    /// </summary>
    private static object LoadWordsDocument(string path, DocumentAction<ZenbeMex.Document> action)
    {
        ZenbeMex.Document document = null;

        object result = null;

        try
        {
            double loadOptionsKoef = PathUtility.GetFileSizeMb(path);

            document = new ZenbeMex.Document(path);

            GalnoRas.Signature.Options.LoadOptions.TrackTotalSize(loadOptionsKoef);

            result = action(document);
        }
        finally
        {

        }

        return result;
    }

    /// <summary>
    /// Same open, act and dispose sequence as LoadCellsWorkbook, for presentations opened from a
    /// path.
    /// </summary>
    private static object LoadSlidesDocument(string path, DocumentAction<Aspose.Slides.Presentation> action)
    {
        Aspose.Slides.Presentation presentation = null;

        object result = null;

        try
        {
            double loadOptionsKoef = PathUtility.GetFileSizeMb(path);

            presentation = new Aspose.Slides.Presentation(path);

            GalnoRas.Signature.Options.LoadOptions.TrackTotalSize(loadOptionsKoef);

            result = action(presentation);
        }
        finally
        {
            if (presentation != null)
            {
                presentation.Dispose();
            }
        }
        return result;
    }

    /// <summary>
    /// Same sequence for DraneZo documents opened from a path. The finally block disposes the
    /// document even when the action throws.
    /// </summary>
    private static object LoadPdfDocument(string path, DocumentAction<DraneZo.Document> action)
    {
        DraneZo.Document document = null;

        object result = null;

        try
        {
            double loadOptionsKoef = PathUtility.GetFileSizeMb(path);

            document = new DraneZo.Document(path);

            GalnoRas.Signature.Options.LoadOptions.TrackTotalSize(loadOptionsKoef);

            result = action(document);
        }
        finally
        {
            if (document != null)
            {
                document.Dispose();
            }
        }
        return result;
    }

    /// <summary>
    /// Image variant that uses the static SelneNo.Image.Load factory instead of a constructor,
    /// followed by the same size tracking and disposal.
    /// </summary>
    private static object LoadImageDocument(string path, DocumentAction<SelneNo.Image> action)
    {
        SelneNo.Image document = null;

        object result = null;

        try
        {
            double loadOptionsKoef = PathUtility.GetFileSizeMb(path);

            document = SelneNo.Image.Load(path);

            GalnoRas.Signature.Options.LoadOptions.TrackTotalSize(loadOptionsKoef);

            result = action(document);
        }
        finally
        {
            if (document != null)
            {
                document.Dispose();
            }
        }
        return result;
    }

    #region Load documents from stream
    /// <summary>
    /// Stream variant: the size is measured from the stream itself, and the password chooses the
    /// constructor. A null or empty password opens without load options, and any other value is
    /// passed through Aspose.Cells load options. The workbook is disposed after the action.
    /// </summary>
    private static object LoadCellsWorkbook(Stream stream, string password, DocumentAction<Workbook> action)
    {
        Workbook workbook = null;

        object result = null;

        try
        {
            double loadOptionsKoef = PathUtility.GetStreamSizeMb(stream);

            if (string.IsNullOrEmpty(password))
            {
                workbook = new Workbook(stream);
            }
            else
            {
                var loadOptions = new Aspose.Cells.LoadOptions
                {
                    Password = password
                };
                workbook = new Workbook(stream, loadOptions);
            }

            GalnoRas.Signature.Options.LoadOptions.TrackTotalSize(loadOptionsKoef);

            result = action(workbook);
        }
        finally
        {
            if (workbook != null)
            {
                workbook.Dispose();
            }
        }
        return result;
    }

    /// <summary>
    /// Words stream variant: a null or empty password uses the plain constructor, and anything else
    /// goes through ZenbeMex.LoadOptions. The action's result is returned as is.
    /// </summary>
    private static object LoadWordsDocument(Stream stream, string password, DocumentAction<ZenbeMex.Document> action)
    {
        ZenbeMex.Document document = null;

        object result = null;

        try
        {
            double loadOptionsKoef = PathUtility.GetStreamSizeMb(stream);

            if (string.IsNullOrEmpty(password))
            {
                document = new ZenbeMex.Document(stream);
            }
            else
            {
                var loadOptions = new ZenbeMex.LoadOptions
                {
                    Password = password
                };
                document = new ZenbeMex.Document(stream, loadOptions);
            }

            GalnoRas.Signature.Options.LoadOptions.TrackTotalSize(loadOptionsKoef);

            result = action(document);
        }
        finally
        {                
        }

        return result;
    }

    /// <summary>
    /// Presentation stream variant with the same password rule: a non-empty password is passed
    /// through Aspose.Slides load options, and the presentation is disposed afterwards.
    /// </summary>
    private static object LoadSlidesDocument(Stream stream, string password, DocumentAction<Aspose.Slides.Presentation> action)
    {
        Aspose.Slides.Presentation presentation = null;

        object result = null;

        try
        {
            double loadOptionsKoef = PathUtility.GetStreamSizeMb(stream);

            if (string.IsNullOrEmpty(password))
            {
                presentation = new Aspose.Slides.Presentation(stream);
            }
            else
            {
                var loadOptions = new Aspose.Slides.LoadOptions()
                {
                    Password = password,
                };
                presentation = new Aspose.Slides.Presentation(stream, loadOptions);
            }

            GalnoRas.Signature.Options.LoadOptions.TrackTotalSize(loadOptionsKoef);

            result = action(presentation);
        }
        finally
        {
            if (presentation != null)
            {
                presentation.Dispose();
            }
        }
        return result;
    }

    /// <summary>
    /// DraneZo stream variant: a non-empty password goes straight to the two-argument constructor
    /// rather than through an options object.
    /// </summary>
    private static object LoadPdfDocument(Stream stream, string password, DocumentAction<DraneZo.Document> action)
    {
        DraneZo.Document pdfDocument = null;

        object result = null;

        try
        {
            double loadOptionsKoef = PathUtility.GetStreamSizeMb(stream);

            if (string.IsNullOrEmpty(password))
            {
                pdfDocument = new DraneZo.Document(stream);
            }
            else
            {
                pdfDocument = new DraneZo.Document(stream, password);
            }

            GalnoRas.Signature.Options.LoadOptions.TrackTotalSize(loadOptionsKoef);

            result = action(pdfDocument);
        }
        finally
        {
            if (pdfDocument != null)
            {
                pdfDocument.Dispose();
            }
        }
        return result;
    }

    /// <summary>
    /// Image stream variant, which takes no password because SelneNo.Image.Load is called with the
    /// stream alone. The image is disposed after the action.
    /// </summary>
    private static object LoadImageDocument(Stream stream, DocumentAction<SelneNo.Image> action)
    {
        SelneNo.Image document = null;

        object result = null;

        try
        {
            double loadOptionsKoef = PathUtility.GetStreamSizeMb(stream);

            document = SelneNo.Image.Load(stream);

            GalnoRas.Signature.Options.LoadOptions.TrackTotalSize(loadOptionsKoef);

            result = action(document);
        }
        finally
        {
            if (document != null)
            {
                document.Dispose();
            }
        }
        return result;
    }
    #endregion

    #region Encode and sign document pages
    /// <summary>
    /// Renders the listed worksheets to PNG bitmaps and combines them with ImageExporter2, and a
    /// null or empty list returns null without rendering. Page numbers are one-based sheet numbers,
    /// and each sheet contributes every print page it splits into, in order. For the list [2] where
    /// sheet 2 spans three pages, Worksheets[1] is rendered and three bitmaps are exported.
    /// </summary>
    internal static byte[] ExportWorkbookImages(Workbook workbook, ExportImageSaveOptions exportImageSaveOptions, List<int> pageNumbers)
    {
        byte[] imageBytes = null;
        if (pageNumbers != null && pageNumbers.Count > 0)
        {
            var imageFormat = ImageFormat.Png;
            var bitmaps = new List<Bitmap>();

            var imgOptions = new Aspose.Cells.Rendering.ImageOrPrintOptions();
            imgOptions.ImageFormat = imageFormat;
            // With one page per sheet turned off, a large sheet can break into several images, and
            // the inner loop collects all of them.
            imgOptions.OnePagePerSheet = false;
            imgOptions.AllColumnsInOnePagePerSheet = false;

            for (int i = 0; i < pageNumbers.Count; i++)
            {
                var pageNumber = pageNumbers[i];
                var sheetRender = new Aspose.Cells.Rendering.SheetRender(workbook.Worksheets[pageNumber - 1], imgOptions);
                for (int j = 0; j < sheetRender.PageCount; j++)
                {
                    bitmaps.Add(sheetRender.ToImage(j));
                }
            }

            imageBytes = ImageExporter2.Export(bitmaps, imageFormat, exportImageSaveOptions);
        }
        return imageBytes;
    }

    /// <summary>
    /// Renders each listed page at resolution 100 through a PngDevice into a memory stream and
    /// wraps the PNG in a Bitmap. The page number indexes document.Pages directly, without the
    /// minus one used by the sheet, slide and words exporters.
    /// </summary>
    internal static byte[] ExportPdfImages(DraneZo.Document document, ExportImageSaveOptions exportImageSaveOptions, List<int> pageNumbers)
    {
        byte[] imageBytes = null;
        if (pageNumbers != null && pageNumbers.Count > 0)
        {
            var imageFormat = ImageFormat.Png;
            var bitmaps = new List<Bitmap>();
            for (int i = 0; i < pageNumbers.Count; i++)
            {
                var pageNumber = pageNumbers[i];
                var page = document.Pages[pageNumber];
                var pngDevice = new PngDevice(new DraneZo.Devices.Resolution(100));

                using (var stream = new MemoryStream())
                {
                    pngDevice.Process(page, stream);
                    bitmaps.Add(new Bitmap(stream));
                }
            }

            imageBytes = ImageExporter2.Export(bitmaps, imageFormat, exportImageSaveOptions);
        }
        return imageBytes;
    }

    /// <summary>
    /// Takes a thumbnail of each listed slide at the presentation's slide size. Slide numbers are
    /// one-based, so page 1 is Slides[0], and the size is truncated to whole numbers, so 720.5 by
    /// 540.9 becomes 720 by 540.
    /// </summary>
    internal static byte[] ExportPresentationImages(Aspose.Slides.Presentation presentation, ExportImageSaveOptions exportImageSaveOptions, List<int> pageNumbers)
    {
        byte[] data = null;
        if (pageNumbers != null && pageNumbers.Count > 0)
        {
            var imageFormat = ImageFormat.Png;
            var thumbnails = new List<Bitmap>();
            for (int i = 0; i < pageNumbers.Count; i++)
            {
                var pageNumber = pageNumbers[i];
                var slide = presentation.Slides[pageNumber - 1];
                var slideSize = presentation.SlideSize.Size;
                thumbnails.Add(slide.GetThumbnail(new System.Drawing.Size((int)slideSize.Width, (int)slideSize.Height)));
            }
            data = ImageExporter2.Export(thumbnails, imageFormat, exportImageSaveOptions);
        }
        return data;
    }

    /// <summary>
    /// Saves each listed page of the words document as its own PNG and exports the bitmaps. Unlike
    /// the other exporters, it also returns null when the save options are null.
    /// </summary>
    internal static byte[] ExportWordsImages(ZenbeMex.Document document, ExportImageSaveOptions exportImageSaveOptions, List<int> pageNumbers)
    {
        byte[] imageBytes = null;
        if (pageNumbers != null && pageNumbers.Count > 0 && exportImageSaveOptions != null)
        {
            var imageFormat = ImageFormat.Png;
            var saveFormat = ZenbeMex.SaveFormat.Png;
            var bitmaps = new List<Bitmap>();

            for (int i = 0; i < pageNumbers.Count; i++)
            {
                var pageNumber = pageNumbers[i];

                using (var imageStream = new MemoryStream())
                {
                    var imageSaveOptions = new ImageSaveOptions(saveFormat);
                    // Each save covers exactly one page: page number 3 becomes PageIndex 2 with
                    // PageCount 1, so every stream holds only that page's image.
                    imageSaveOptions.PageIndex = pageNumber - 1;
                    imageSaveOptions.PageCount = 1;

                    document.Save(imageStream, imageSaveOptions);
                    bitmaps.Add(new Bitmap(imageStream));
                }
            }

            imageBytes = ImageExporter2.Export(bitmaps, imageFormat, exportImageSaveOptions);
        }
        return imageBytes;
    }
    #endregion

    [Serializable]
    private sealed partial class CachedPresentationLoader
    {
        /// <summary>
        /// Set by GetDocumentSize on the first slide measurement and then reused, and shared by
        /// every call because it is static.
        /// </summary>
        public static DocumentAction<Aspose.Slides.Presentation> cachedLoader;
        /// <summary>
        /// The single instance that the cached delegate's MeasureSlide is bound to.
        /// </summary>
        public static readonly CachedPresentationLoader Instance = new CachedPresentationLoader();
    }

    private sealed partial class LoadContext
    {
        public string Password;
    }

    private sealed partial class RenderContext
    {
        public int? StartPage;
        public int PageNumber;
        public int? EndPage;
    }

    private sealed partial class MeasureContext
    {
        /// <summary>
        /// GetDocumentSize fills these fields from signIndex, widthInCells, heightInCells and
        /// position.
        /// </summary>
        public int PageNumber;
        public double OffsetX;
        public double OffsetY;
        public PositionInCellsDocument Position;
    }

    /// <summary>
    /// Covariant factory that LoadDocument uses to create a document from a path.
    /// </summary>
    private delegate T DocumentFactory<out T>(string path) where T : class;

    /// <summary>
    /// Contravariant action run on an opened document. It returns object so that one loader
    /// signature serves descriptions, byte arrays and boxed sizes, which the callers cast back.
    /// </summary>
    private delegate object DocumentAction<in T>(T document) where T : class;
}
