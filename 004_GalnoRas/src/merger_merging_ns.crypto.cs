/*
 * Decides whether a resource load goes ahead by matching its arguments against a configured
 * whitelist, and converts a stream from one merger file type to another. Convert maps the source
 * type to a category and sends it to the loader and save-format mapper of the matching document
 * family, writing into a new MemoryStream; several paths return the input stream itself instead.
 * The password-less overload forwards an empty password. ConvertWithJoinOptions first applies a
 * page selection through a format handler, then passes the result to the same conversion.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

[DebuggerNonUserCode]
internal sealed partial class WhitelistResourceLoadingCallback : global::ZenbeMex.Loading.IResourceLoadingCallback
{
    /// <summary>
    /// Never null after construction: a null list from the options is replaced by an empty one, and
    /// an empty whitelist skips every resource.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly global::System.Collections.Generic.IList<string> whitelistedResources;

    public WhitelistResourceLoadingCallback(global::GalnoRas.Conversion.Options.Load.IResourceLoadingOptions options)
    {
        whitelistedResources = options.WhitelistedResources ?? new global::System.Collections.Generic.List<string>();
    }

    /// <summary>
    /// Returns Skip unless at least one whitelisted entry satisfies the context's IsMatch for these
    /// arguments; otherwise Default lets loading proceed as normal.
    /// </summary>
    public global::ZenbeMex.Loading.ResourceLoadingAction ResourceLoading(global::ZenbeMex.Loading.ResourceLoadingArgs args)
    {
        // The args are stored on a per-call context object so that its IsMatch method can serve as
        // the Func passed to Any.
        var context = new WhitelistMatchContext();
        context.LoadingArgs = args;
        if (!((global::System.Collections.Generic.IEnumerable<string>)whitelistedResources).Any(new global::System.Func<string, bool>(context.IsMatch)))
        {
            return global::ZenbeMex.Loading.ResourceLoadingAction.Skip;
        }
        return global::ZenbeMex.Loading.ResourceLoadingAction.Default;
    }

    private sealed partial class WhitelistMatchContext
    {
        public global::ZenbeMex.Loading.ResourceLoadingArgs LoadingArgs;
    }
}

internal static class StreamFormatConverter
{
    /// <summary>
    /// Returns the caller's own stream when the source and target types are equal, so callers can't
    /// assume they receive a new stream that is theirs to dispose.
    /// </summary>
    public static global::System.IO.Stream Convert(global::System.IO.Stream stream, global::GalnoRas.Merger.Domain.FileType sourceType, global::GalnoRas.Merger.Domain.FileType targetType, string password)
    {
        global::DraneZo.SaveFormat pdfSaveFormat = default;
        if (sourceType == targetType)
        {
            return stream;
        }
        // Each branch saves into this fresh MemoryStream unless it replaces result with another
        // stream.
        global::System.IO.Stream result = new global::System.IO.MemoryStream();
        DocumentFormat2 sourceFormat = FileTypeMapping.ToSourceFormat(sourceType);
        FileTypeCategoryMap categoryMap = new FileTypeCategoryMap();
        int category = categoryMap.GetCategory(sourceFormat);
        // XPS is always routed to category 2, so it is loaded and saved through the PdfLoader2
        // path whatever the category map returns.
        if (sourceType == global::GalnoRas.Merger.Domain.FileType.XPS)
        {
            if (category != 2)
            {
                category = 2;
            }
        }
        // Both types are mapped to DocumentFormat: the source value configures each loader, and
        // the target value picks the library-specific save format.
        DocumentFormat inputFormat = FileTypeMapping.ToTargetFormat(sourceType);
        DocumentFormat outputFormat = FileTypeMapping.ToTargetFormat(targetType);
        switch (category)
        {
            // Each document-family branch follows one pattern: load options built from the input
            // format and password, a loader over the stream, then Save into result with the mapped
            // format.
            case 2:
                PdfLoadOptions2 pdfOptions = new PdfLoadOptions2(inputFormat, password);
                PdfLoader2 pdfLoader = new PdfLoader2(stream, pdfOptions, false);
                global::DraneZo.SaveFormat mappedPdfFormat = SaveFormatMapper2.ToPdfFormat(outputFormat);
                pdfSaveFormat = mappedPdfFormat;
                pdfLoader.resource.Save(result, pdfSaveFormat);
                break;
            case 1:
                WordsDocumentSource wordsOptions = new WordsDocumentSource(inputFormat, password, false);
                DocumentHolder3 wordsDocument = new DocumentHolder3(stream, wordsOptions, false);
                global::ZenbeMex.SaveFormat wordsFormat = SaveFormatMapper2.ToWordsFormat(outputFormat);
                wordsDocument.resource.Save(result, wordsFormat);
                break;
            case 4:
                WorkbookLoadRequest cellsOptions = new WorkbookLoadRequest(inputFormat, password, false);
                WorkbookDocument workbook = new WorkbookDocument(stream, cellsOptions, false);
                global::Aspose.Cells.SaveFormat cellsFormat = SaveFormatMapper2.ToCellsFormat(outputFormat);
                workbook.resource.Save(result, cellsFormat);
                break;
            case 3:
                Dimensions4 slidesOptions = new Dimensions4(inputFormat, password);
                PresentationLoader7 presentation = new PresentationLoader7(stream, slidesOptions, false);
                global::Aspose.Slides.Export.SaveFormat slidesFormat = SaveFormatMapper2.ToSlidesFormat(outputFormat);
                presentation.resource.Save(result, slidesFormat);
                break;
            case 7:
                DiagramLoader3 diagramOptions = new DiagramLoader3(inputFormat, password);
                VisioDocument diagram = new VisioDocument(stream, diagramOptions, false);
                global::Aspose.Diagram.SaveFileFormat diagramFormat = SaveFormatMapper2.ToDiagramFormat(outputFormat);
                diagram.resource.Save(result, diagramFormat);
                break;
            // When the target is PDF, an image becomes a one-page PDF whose width and height take
            // the image's Width and Height values directly, with zero margins, so the picture
            // fills the page; for example, an 800 by 600 image gives an 800 by 600 page.
            case 5:
                if (targetType == global::GalnoRas.Merger.Domain.FileType.PDF)
                {
                    int width = 0;
                    int height = 0;
                    using (JpegLoader imageLoader = new JpegLoader(stream, true))
                    {
                        width = imageLoader.resource.Width;
                        height = imageLoader.resource.Height;
                        // SVGZ, EMF and EMZ images are rendered to PNG over the full image
                        // rectangle and written back into the same input stream, which later
                        // becomes the PDF image source.
                        if (sourceType == global::GalnoRas.Merger.Domain.FileType.SVGZ || sourceType == global::GalnoRas.Merger.Domain.FileType.EMF || sourceType == global::GalnoRas.Merger.Domain.FileType.EMZ)
                        {
                            imageLoader.resource.Save(stream, new global::SelneNo.ImageOptions.PngOptions(), new global::SelneNo.Rectangle(0, 0, width, height));
                        }
                    }
                    using (PdfLoader2 pdfDocument = new PdfLoader2(true))
                    {
                        global::DraneZo.Page page = pdfDocument.resource.Pages.Add();
                        page.PageInfo.Margin.Bottom = 0;
                        page.PageInfo.Margin.Top = 0;
                        page.PageInfo.Margin.Left = 0;
                        page.PageInfo.Margin.Right = 0;
                        page.PageInfo.Width = width;
                        page.PageInfo.Height = height;
                        if (sourceType == global::GalnoRas.Merger.Domain.FileType.SVGZ || sourceType == global::GalnoRas.Merger.Domain.FileType.EMF || sourceType == global::GalnoRas.Merger.Domain.FileType.EMZ)
                        {
                            try
                            {
                                // Rewinds the stream so that the PDF image reads the PNG data from
                                // its start rather than from where the save left off.
                                StreamUtilities2.ResetPosition(stream);
                            }
                            catch (ObjectDisposedException)
                            {
                                // If rewinding fails because the stream is already disposed, a new
                                // MemoryStream over its written bytes is used instead.
                                stream = new global::System.IO.MemoryStream(((global::System.IO.MemoryStream)stream).ToArray());
                            }
                        }
                        global::DraneZo.Image pdfImage = new global::DraneZo.Image();
                        // Only SVG gets its image file type set explicitly; other sources leave
                        // FileType unset.
                        if (sourceType == global::GalnoRas.Merger.Domain.FileType.SVG)
                        {
                            pdfImage.FileType = global::DraneZo.ImageFileType.Svg;
                        }
                        pdfImage.ImageStream = stream;
                        page.Paragraphs.Add(pdfImage);
                        global::DraneZo.SaveFormat imagePdfFormat = SaveFormatMapper2.ToPdfFormat(outputFormat);
                        pdfDocument.resource.Save(result, imagePdfFormat);
                    }
                }
                // For image targets the input stream itself is returned rather than a converted
                // copy.
                if (global::GalnoRas.Merger.Domain.FileType.IsImage(targetType))
                {
                    result = stream;
                }
                break;
            case 11:
                // Category 11 hands the whole conversion to StreamConverterBridge, whose returned
                // stream replaces result.
                result = StreamConverterBridge.Convert(FileTypeMapping.ToTargetFormat(targetType), stream, inputFormat, password);
                break;
            case 13:
                global::System.IO.MemoryStream wavStream = new global::System.IO.MemoryStream();
                // Only MP3 to WAV is converted here: the MP3 reader over the guarded input is
                // written as a WAV file into wavStream, which passes through StreamHelper2.Prepare
                // before it is returned.
                if (sourceType == global::GalnoRas.Merger.Domain.FileType.MP3 && targetType == global::GalnoRas.Merger.Domain.FileType.WAV)
                {
                    MergeContext mergeContext = new MergeContext(inputFormat);
                    using (StreamGuard2 guard = new StreamGuard2(stream, mergeContext, true))
                    {
                        using (AudioStreamReader audioReader = new AudioStreamReader(guard.resource.GetInputStream(), guard.resource.GetInputFormat()))
                        {
                            NAudio.Wave.WaveFileWriter.WriteWavFileToStream(wavStream, (NAudio.Wave.IWaveProvider)(audioReader.GetStream() as NAudio.Wave.Mp3FileReaderBase));
                        }
                    }
                    result = StreamHelper2.Prepare(wavStream);
                }
                break;
            case 14:
                // Category 14 passes the input through unchanged.
                result = stream;
                break;
            case 6:
            case 8:
            case 9:
            case 10:
            case 12:
            default:
                // Any other category, listed or not, throws FileTypeNotSupportedException, whose
                // message is TitleField formatted with the input format.
                throw new global::GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format(Singleton<FieldNames>.Instance().TitleField, inputFormat));
        }
        return result;
    }

    /// <summary>
    /// Overload for unprotected input: forwards an empty string as the password.
    /// </summary>
    public static global::System.IO.Stream Convert(global::System.IO.Stream stream, global::GalnoRas.Merger.Domain.FileType sourceType, global::GalnoRas.Merger.Domain.FileType targetType)
    {
        global::System.IO.Stream input = stream;
        global::GalnoRas.Merger.Domain.FileType from = sourceType;
        global::GalnoRas.Merger.Domain.FileType to = targetType;
        global::System.IO.Stream converted = Convert(input, from, to, string.Empty);
        return converted;
    }

    /// <summary>
    /// Applies a page selection before converting, and may replace both the stream and, through
    /// ref, the caller's join options.
    /// </summary>
    public static global::System.IO.Stream ConvertWithJoinOptions(global::System.IO.Stream stream, global::GalnoRas.Merger.Domain.FileType sourceType, global::GalnoRas.Merger.Domain.FileType targetType, ref global::GalnoRas.Merger.Domain.Options.IJoinOptions joinOptions)
    {
        // The page step runs only for page join options with a non-null, non-empty Pages array;
        // anything else goes straight to conversion.
        if (joinOptions is global::GalnoRas.Merger.Domain.Options.IPageJoinOptions && (joinOptions as global::GalnoRas.Merger.Domain.Options.IPageJoinOptions).Pages != null && (joinOptions as global::GalnoRas.Merger.Domain.Options.IPageJoinOptions).Pages.Length != 0)
        {
            DocumentFormat format = FileTypeMapping.ToTargetFormat(sourceType);
            IStreamTransform handler = new FormatHandlerRegistry().GetHandler(format);
            global::System.IO.Stream transformed = null;
            try
            {
                ShardLayout layout = JobFactory.CreatePageJoinJob(joinOptions as global::GalnoRas.Merger.Domain.Options.IPageJoinOptions, sourceType);
                // A job layout is built from the page options and source type, and the handler for
                // the source format transforms the stream with it.
                transformed = handler.Transform(stream, layout);
            }
            finally
            {
                // The stream and options are swapped only when Transform returned a stream; if
                // building the job or transforming throws, both stay as they were and the
                // exception propagates.
                if (transformed != null)
                {
                    stream = transformed;
                    // The caller's options are replaced with a new PageJoinOptions, so the
                    // original page list is not carried into later steps once it has been applied.
                    joinOptions = new global::GalnoRas.Merger.Domain.Options.PageJoinOptions();
                }
            }
        }
        // Converts the possibly page-filtered stream with an empty password.
        return Convert(stream, sourceType, targetType);
    }
}
