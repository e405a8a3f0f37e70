/*
 * Renders the first page, slide or sheet of a document stream into a RasterImage. Convert stores
 * the CompareOptions in a field that the Pdf, Slides and Html renderers read for their output
 * size, so it is set before ConvertByKind dispatches. Each renderer writes its library output into
 * a MemoryStream, rewinds it and loads it with Image.Load. Words and Email go through a PDF and
 * reuse ConvertPdf. Library load and password errors are logged and rethrown as this program's own
 * exception types. After a successful conversion, removal of the ImageTrash folder is attached to
 * the caller's callback.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using DraneZo.Devices;
using Aspose.Slides;
using GalnoRas.Comparison.Options;
using Image = SelneNo.Image;
using RasterImage = SelneNo.RasterImage;
using SaveOptions = Aspose.Diagram.Saving.SaveOptions;

internal sealed class DocumentToImageConverter
{
    /// <summary>
    /// Overwritten on every Convert call and read by the instance renderers for the output width
    /// and height.
    /// </summary>
    private CompareOptions compareOptions;

    private static readonly string trashFolder;

    private readonly string tempPicturePath;

    private readonly string tempPdfPath;

    public DocumentToImageConverter()
    {
        tempPicturePath = trashFolder + "/tmpPicture.png";
        tempPdfPath = trashFolder + "/tmpPdf.pdf";
    }

    static DocumentToImageConverter()
    {
        trashFolder = "ImageTrash";
    }

    internal RasterImage Convert(Stream stream, DocumentKind kind, CallbackBase callback, CompareOptions options)
    {
        compareOptions = options;
        var image = ConvertByKind(stream, kind);
        // Attached only after conversion returns, so a conversion that throws registers no
        // cleanup. A null callback registers none either.
        callback?.Attach(new CallbackAction(DeleteTrashFolder));
        return image;
    }

    /// <summary>
    /// Text has no image path and always throws. Kinds not listed here fall through to
    /// QuavaLiother, which throws for any kind it does not know either.
    /// </summary>
    private RasterImage ConvertByKind(Stream stream, DocumentKind kind)
    {
        return kind switch
        {
            DocumentKind.Pdf => ConvertPdf(stream),
            DocumentKind.Words => ConvertWords(),
            DocumentKind.Slides => ConvertSlides(stream),
            DocumentKind.Cells => ConvertCells(stream),
            DocumentKind.Text => throw new ArgumentException(new Localizer().Translate("Dont implement this method of compare...")),
            _ => QuavaLiother(stream, kind),
        };
    }

    private RasterImage QuavaLiother(Stream stream, DocumentKind kind)
    {
        return kind switch
        {
            DocumentKind.Email => ConvertEmail(stream),
            DocumentKind.Note => ConvertNote(stream),
            DocumentKind.Html2 => ConvertHtml(stream),
            DocumentKind.Diagram => ConvertDiagram(stream),
            _ => throw new ArgumentException(new Localizer().Translate("UNKNOWN.TYPE.OF.COMPARISON")),
        };
    }

    /// <summary>
    /// Forces a collection and waits for pending finalizers before deleting the folder recursively.
    /// A failed delete is logged and swallowed, so it never fails the caller.
    /// </summary>
    private void DeleteTrashFolder()
    {
        GC.Collect();
        GC.WaitForPendingFinalizers();
        try
        {
            Directory.Delete(trashFolder, true);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError("Not fatal error in DifferentFormatConverter: " + ex.Message, ex);
        }
    }

    private RasterImage ConvertPdf(Stream stream)
    {
        var memoryStream = default(MemoryStream);

        DraneZo.Document document = null;

        try
        {
            document = new DraneZo.Document(stream);
            // The flag passed here is true when the license is a trial or has expired.
            EqualityProbe.CheckEquality(document, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
            memoryStream = new MemoryStream();

            // DraneZo pages are 1-based, so this renders the first page only, at the
            // OriginalSize width and height.
            new JpegDevice(compareOptions.OriginalSize.Width, compareOptions.OriginalSize.Height)
                .Process(document.Pages[1], memoryStream);

            // Rewinds the rendered JPEG so Image.Load reads it from the start.
            memoryStream.Seek(0L, SeekOrigin.Begin);
            return (RasterImage)Image.Load(memoryStream);
        }
        catch (DraneZo.InvalidPdfFileFormatException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new PdfFormatException();
        }
        catch (DraneZo.InvalidPasswordException ex2)
        {
            LoggerHub.LogError(ex2.Message, ex2);
            throw new PdfPasswordException();
        }
        catch (NullReferenceException ex3)
        {
            // A NullReferenceException raised while reading the PDF is reported as a malformed
            // file, the same as an invalid format.
            LoggerHub.LogError(ex3.Message, ex3);
            throw new PdfFormatException();
        }
        finally
        {
            // Disposes the document on every path; the memory stream is left open.
            document?.Dispose();
        }
    }

    /// <summary>
    /// Saves a document as PDF with JPEG image compression at quality 100, then rasterises that PDF
    /// through ConvertPdf at the OriginalSize dimensions. Exceptions that ConvertPdf throws pass
    /// through these handlers unchanged.
    /// </summary>
    private RasterImage ConvertWords()
    {
        var memoryStream = default(MemoryStream);

        ZenbeMex.Saving.PdfSaveOptions saveOptions;

        try
        {
            memoryStream = new MemoryStream();
            ZenbeMex.Loading.LoadOptions loadOptions = new();
            InstanceLocator.Verify(loadOptions, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
            ZenbeMex.Document document = new();
            saveOptions = new()
            {
                ImageCompression = ZenbeMex.Saving.PdfImageCompression.Jpeg,
                JpegQuality = 100,
            };

            document.Save(memoryStream, saveOptions);
            // ConvertPdf reads from the current position, so the PDF is rewound first.
            memoryStream.Seek(0, SeekOrigin.Begin);
            return ConvertPdf(memoryStream);
        }
        catch (ZenbeMex.UnsupportedFileFormatException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new DocumentFormatException();
        }
        catch (ZenbeMex.IncorrectPasswordException ex2)
        {
            LoggerHub.LogError(ex2.Message, ex2);
            throw new PasswordException();
        }
    }

    /// <summary>
    /// Renders the first slide as a PNG thumbnail at OriginalSize.
    /// </summary>
    private RasterImage ConvertSlides(Stream fileStream)
    {
        Aspose.Slides.LoadOptions loadOptions;
        ISlide currentSlide;

        try
        {
            loadOptions = new Aspose.Slides.LoadOptions();
            TypeInstanceLocator.CompareWithInstance(loadOptions, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
            using Presentation presentation = new(fileStream, loadOptions);
            currentSlide = presentation.Slides.FirstOrDefault();
            if (currentSlide != null)
            {
                MemoryStream memoryStream = new();
                System.Drawing.Size optimalThumbnailSize = new(compareOptions.OriginalSize.Width, compareOptions.OriginalSize.Height);
                using Bitmap bitmap = currentSlide.GetThumbnail(optimalThumbnailSize);
                bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                memoryStream.Seek(0L, SeekOrigin.Begin);
                return (RasterImage)Image.Load(memoryStream);
            }

            // A presentation with no slides ends here. InvalidOperationException is not among the
            // caught types, so it reaches the caller untranslated.
            throw new InvalidOperationException();
        }
        catch (PptUnsupportedFormatException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new SlidesFormatException();
        }
        catch (PptxUnsupportedFormatException ex2)
        {
            LoggerHub.LogError(ex2.Message, ex2);
            throw new SlidesFormatException();
        }
        catch (Aspose.Slides.InvalidPasswordException ex3)
        {
            LoggerHub.LogError(ex3.Message, ex3);
            throw new InvalidPasswordException2();
        }
    }

    /// <summary>
    /// Static, so it ignores CompareOptions and renders page 0 of the first worksheet with default
    /// ImageOrPrintOptions.
    /// </summary>
    private static RasterImage ConvertCells(Stream fileStream)
    {
        var memoryStream = default(MemoryStream);

        Aspose.Cells.LoadOptions loadOptions;

        try
        {
            memoryStream = new MemoryStream();
            loadOptions = new Aspose.Cells.LoadOptions();
            NativeHandleLocator.CompareHandle(loadOptions, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
            // The workbook is opened by file name, so the stream must be a FileStream.
            Workbook workbook = new((fileStream as FileStream).Name, loadOptions);
            Worksheet worksheet = workbook.Worksheets[0];
            ImageOrPrintOptions imageOrPrintOptions = new();
            using Bitmap bitmap = new SheetRender(worksheet, imageOrPrintOptions).ToImage(0);
            bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
            memoryStream.Seek(0L, SeekOrigin.Begin);
            return (RasterImage)Image.Load(memoryStream);
        }
        catch (CellsException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            // Only this exact message text is reported as a password error; every other
            // CellsException becomes a format error.
            if (ex.Message == "Invalid password.")
            {
                throw new CellsPasswordException();
            }

            throw new CellsFormatException();
        }
    }

    /// <summary>
    /// Renders page index 0 as BMP, with no size taken from CompareOptions.
    /// </summary>
    private static RasterImage ConvertNote(Stream fileStream)
    {
        var memoryStream = default(MemoryStream);

        Aspose.Note.Saving.ImageSaveOptions saveOptions;

        try
        {
            memoryStream = new MemoryStream();
            Aspose.Note.Document document = new(fileStream);
            saveOptions = new(Aspose.Note.SaveFormat.Bmp)
            {
                PageIndex = 0,
            };

            document.Save(memoryStream, saveOptions);
            memoryStream.Seek(0L, SeekOrigin.Begin);
            var image = (RasterImage)Image.Load(memoryStream);
            return image;
        }
        catch (Aspose.Note.IncorrectPasswordException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new NotePasswordException();
        }
        catch (Aspose.Note.UnsupportedFileFormatException ex2)
        {
            LoggerHub.LogError(ex2.Message, ex2);
            throw new NoteFormatException();
        }
    }

    /// <summary>
    /// The Email kind is rendered through the Words path.
    /// </summary>
    private RasterImage ConvertEmail(Stream fileStream)
    {
        return ConvertWords();
    }

    /// <summary>
    /// Has no handlers, so HTML loading and rendering errors reach the caller as thrown. The page
    /// is sized to OriginalSize in pixels.
    /// </summary>
    private RasterImage ConvertHtml(Stream fileStream)
    {
        MemoryStream memoryStream = new();
        using Aspose.Html.HTMLDocument hTMLDocument = new(fileStream, string.Empty);
        TypeKeyProbe.Verify(hTMLDocument, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
        using Aspose.Html.Rendering.HtmlRenderer htmlRenderer = new();
        Aspose.Html.Rendering.Image.ImageRenderingOptions rendOptions = new()
        {
            Format = Aspose.Html.Rendering.Image.ImageFormat.Png,
        };

        rendOptions.PageSetup.AnyPage = new Aspose.Html.Drawing.Page(
            new Aspose.Html.Drawing.Size(
                Aspose.Html.Drawing.Unit.FromPixels(compareOptions.OriginalSize.Width),
                Aspose.Html.Drawing.Unit.FromPixels(compareOptions.OriginalSize.Height)));

        using Aspose.Html.Rendering.Image.ImageDevice imageDevice = new(rendOptions, memoryStream);
        imageDevice.ClosePath();
        htmlRenderer.Render(imageDevice, hTMLDocument);
        // The device and renderer are disposed here, before the stream is rewound and loaded,
        // rather than at the end of the using scope.
        imageDevice.Dispose();
        htmlRenderer.Dispose();
        memoryStream.Seek(0L, SeekOrigin.Begin);
        RasterImage result = (RasterImage)Image.Load(memoryStream);
        return result;
    }

    /// <summary>
    /// Saves the diagram as BMP with a fixed font, brightness and nearest-neighbour interpolation.
    /// Only DiagramException is translated.
    /// </summary>
    private static RasterImage ConvertDiagram(Stream fileStream)
    {
        var memoryStream = default(MemoryStream);

        SaveOptions saveOptions;

        try
        {
            memoryStream = new MemoryStream();
            Aspose.Diagram.Diagram diagram = new(fileStream);
            Aspose.Diagram.Saving.ImageSaveOptions imageSaveOptions = new(Aspose.Diagram.SaveFileFormat.Bmp)
            {
                DefaultFont = "MS Gothic",
                ImageBrightness = 1f,
                InterpolationMode = Aspose.Diagram.Saving.InterpolationMode.NearestNeighbor,
                JpegQuality = 100,
            };

            saveOptions = imageSaveOptions;
            diagram.Save(memoryStream, saveOptions);
            memoryStream.Seek(0L, SeekOrigin.Begin);
            RasterImage image = (RasterImage)Image.Load(memoryStream);
            return image;
        }
        catch (Aspose.Diagram.DiagramException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new DiagramFormatException();
        }
    }
}
