/*
 * Loads a single or multipage image from the source and serves it as a document. The image is
 * loaded once in the constructor and disposed in ReleaseResources. Page streams are re-encoded as
 * PNG, JPEG or BMP at the requested resolution, and unchanged source bytes are returned when no
 * conversion is needed. Feature checks and text-area recognition depend on the OCR connector,
 * which recognition calls page by page. Template extraction goes to ExtractionService.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Licensing;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;

internal sealed class ImageDocument : DocumentBase
{
    private Image image;

    public ImageDocument(SourceInfo source, ConversionContext context)
        : base(source, context)
    {
        // The image is loaded once here and shared by page counting, page sizes and page saving;
        // CreateContext loads its own copy.
        image = Image.Load(StreamHelpers.NormalizeStream(source.OpenStream()));
        Singleton<CacheKey>.GetInstance().auo<Image>(image, true, string.Empty);
    }

    public override bool IsValid(string feature)
    {
        // A null feature falls through to false. Switching on length first limits each name to one
        // or two string comparisons.
        if (feature != null)
        {
            switch (feature.Length)
            {
                case 8:
                    switch (feature[0])
                    {
                        case 'B':
                            if (feature == ResourceStrings.azv(844077410))
                            {
                                return true;
                            }
                            break;
                        case 'T':
                            // This feature also needs OCR text support and a multipage image.
                            if (feature == ResourceStrings.azv(844097995) && base.GetOcrConnector() != null && base.GetOcrConnector().IsTextSupported && image is IMultipageImage)
                            {
                                return true;
                            }
                            break;
                    }
                    break;
                case 7:
                    if (feature == ResourceStrings.azv(844077436))
                    {
                        return true;
                    }
                    break;
                case 11:
                    if (feature == ResourceStrings.azv(844077826))
                    {
                        return true;
                    }
                    break;
                case 3:
                    if (feature == ResourceStrings.azv(844077848))
                    {
                        return true;
                    }
                    break;
                case 4:
                    // Features of length 4, 9 and 15 are answered by the OCR connector's
                    // abilities. Without a connector they return false.
                    if (feature == ResourceStrings.azv(844097990) && base.GetOcrConnector() != null)
                    {
                        return base.GetOcrConnector().IsTextSupported;
                    }
                    break;
                case 9:
                    if (feature == ResourceStrings.azv(844077331) && base.GetOcrConnector() != null)
                    {
                        return base.GetOcrConnector().IsTextAreasSupported;
                    }
                    break;
                case 15:
                    if (feature == ResourceStrings.azv(844077315) && base.GetOcrConnector() != null)
                    {
                        return base.GetOcrConnector().IsTextAreasSupported;
                    }
                    break;
            }
        }
        return false;
    }

    public override int GetId()
    {
        // Page count: 1 for a single image, PageCount for a multipage one. GetPageStream and
        // GetTextAreas use it as the page bound.
        return (!(image is IMultipageImage)) ? 1 : ((image as IMultipageImage).PageCount);
    }

    public override Stream GetPageStream(int pageIndex, PagePreviewSettings settings)
    {
        // Valid indexes are 0 to page count minus 1; for a single image only 0 passes.
        if (pageIndex < 0 || pageIndex >= GetId())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.azv(844077369));
        }
        bool isMultipage = image is IMultipageImage;
        // A single image whose format and resolution already match is returned as the raw source
        // stream, with no re-encoding.
        if (!isMultipage && CanUseSourceStream(settings))
        {
            return GetSource().OpenStream();
        }
        // The page is encoded into memory, rewound and loaded as a separate Image. SaveImage can
        // then resize that copy without changing the shared image.
        Stream stream = new MemoryStream();
        ImageOptionsBase imageOptionsBase = CreateImageOptions(settings);
        if (isMultipage)
        {
            (image as IMultipageImage).Pages[pageIndex].Save(StreamHelpers.PassThroughStream(stream), imageOptionsBase);
        }
        else
        {
            image.Save(StreamHelpers.PassThroughStream(stream), imageOptionsBase);
        }
        stream.Position = 0L;
        using Image pageImage = Image.Load(StreamHelpers.NormalizeStream(stream));
        // SaveImage writes to its own new stream, so disposing pageImage here does not affect the
        // returned stream.
        return SaveImage(pageImage, settings);
    }

    public override IList<PageInfo> GetEncoding()
    {
        // Each page of a multipage image gets its own PageInfo with its width and height; a single
        // image yields a one-element array.
        if (image is IMultipageImage)
        {
            IMultipageImage multipageImage = image as IMultipageImage;
            List<PageInfo> list = new List<PageInfo>();
            Image[] pages = multipageImage.Pages;
            foreach (Image page in pages)
            {
                list.Add(new PageInfo(0, page.Width, page.Height));
            }
            return list;
        }
        return new PageInfo[1]
        {
            new PageInfo(0, image.Width, image.Height)
        };
    }

    public override PageRenderer CreateContext(PreviewSettings settings)
    {
        // The renderer gets a fresh Image loaded from a newly opened source stream, not the shared
        // one.
        return new ImagePageRenderer2(settings, Image.Load(StreamHelpers.NormalizeStream(GetSource().OpenStream())));
    }

    public override TextReader GetPageReader(int? pageIndex, FlagsState state)
    {
        // The state's context is used when state is given; otherwise default OCR preview options
        // apply.
        return new OcrTextReader(this, pageIndex, (state != null) ? state.GetContext() : CreateOcrPreviewOptions());
    }

    public override IEnumerable<PageTextArea> GetTextAreas(int? pageIndex, RegionSearchOptions options)
    {
        // Returns null, not an empty list, when text areas cannot be recognized.
        if (GetOcrConnector() == null || !GetOcrConnector().IsTextAreasSupported)
        {
            return null;
        }
        IList<PageInfo> documentInfo = GetEncoding();
        List<PageTextArea> list = new List<PageTextArea>();
        // A given pageIndex processes only that page. A null pageIndex starts at 0 and the
        // do-while covers every page, running at least once.
        int index = (!pageIndex.HasValue) ? 0 : pageIndex.Value;
        do
        {
            // Pages are rendered at 72 dpi in Auto format. For a single PNG, BMP or JPEG,
            // CanUseSourceStream then lets the original bytes reach OCR.
            Stream inputStream = GetPageStream(index, new PagePreviewSettings(PagePreviewFormat.Auto, 72));
            PageInfo pageInfo = documentInfo[index];
            OcrOptionsBuilder builder = (options == null) ? CreateOcrPreviewOptions() : options.GetScope();
            IEnumerable<PageTextArea> enumerable = GetOcrConnector().RecognizeTextAreas(StreamHelpers.NormalizeStream(inputStream), new Page(index, new GalnoRas.Parser.Data.Size(pageInfo.Width, pageInfo.Height)), builder.BuildOptions());
            // Pages where recognition returns null add nothing.
            if (enumerable != null)
            {
                foreach (PageTextArea item in enumerable)
                {
                    list.Add(item);
                }
            }
            index++;
        }
        while (!pageIndex.HasValue && index < GetId());
        return list;
    }

    public override IEnumerable<TemplateItem> GetTemplateItems(RecognitionOptions options)
    {
        return ExtractionService.ebs(this, options);
    }

    public override DocumentData ExtractData(Template template, ExtractionOptions options)
    {
        return ExtractionService.ebs(this, template, options);
    }

    public override DocumentData ExtractCollectionData(TemplateCollection templates, ExtractionOptions options)
    {
        return ExtractionService.ebs(this, templates, options);
    }

    public override IEnumerable<DocumentPageData> ExtractPageData(Template template, ExtractionOptions options)
    {
        return ExtractionService.fjj(this, template, options);
    }

    protected override void ReleaseResources(bool disposing)
    {
        // The field is nulled after disposal so a second release does not dispose the image again.
        if (image != null)
        {
            image.Dispose();
            image = null;
        }
        base.ReleaseResources(disposing);
    }

    private static Stream SaveImage(Image source, PagePreviewSettings settings)
    {
        Stream stream = new MemoryStream();
        // The same call is made on the shared image in the constructor.
        Singleton<CacheKey>.GetInstance().auo<Image>(source, true, string.Empty);
        if (settings != null)
        {
            // The image is scaled by resolution / 72. For example, 150 dpi on 800x600 gives a
            // scale of about 2.083 and a size of 1667x1250, since Convert.ToInt32 rounds. At 72
            // dpi or with null settings, the size is kept.
            if (settings.GetResolution() != 72)
            {
                double scale = (double)settings.GetResolution() / 72.0;
                source.Resize(Convert.ToInt32((double)source.Width * scale), Convert.ToInt32((double)source.Height * scale));
            }
        }
        ImageOptionsBase imageOptionsBase = CreateImageOptions(settings);
        source.Save(StreamHelpers.PassThroughStream(stream), imageOptionsBase);
        // The stream is rewound so the caller reads from the start.
        stream.Position = 0L;
        return stream;
    }

    private static ImageOptionsBase CreateImageOptions(PagePreviewSettings settings)
    {
        // Null settings and the Auto format both produce PNG; any other format value throws
        // NotSupportedException naming that format.
        if (settings == null)
        {
            return new PngOptions();
        }
        ImageOptionsBase result = null;
        switch (settings.GetFormat())
        {
            case PagePreviewFormat.Auto:
            case PagePreviewFormat.Png:
                result = new PngOptions();
                break;
            case PagePreviewFormat.Jpeg:
                result = new JpegOptions();
                break;
            case PagePreviewFormat.Bmp:
                result = new BmpOptions();
                break;
            default:
                throw new NotSupportedException(ResourceStrings.azv(844077346) + settings.GetFormat());
        }
        return result;
    }

    private bool CanUseSourceStream(PagePreviewSettings settings)
    {
        // With null settings the source bytes are always reusable.
        if (settings == null)
        {
            return true;
        }
        // Any resolution other than 72 needs resizing, so the raw source cannot be used.
        if (settings.GetResolution() != 72)
        {
            return false;
        }
        FileType fileType = GetEncoding().FileType;
        switch (settings.GetFormat())
        {
            // Auto accepts any of the four supported file types; each explicit format must match
            // the source file type.
            case PagePreviewFormat.Auto:
                return fileType == FileType.BMP || fileType == FileType.PNG || fileType == FileType.JPEG || fileType == FileType.JPG;
            case PagePreviewFormat.Bmp:
                return fileType == FileType.BMP;
            case PagePreviewFormat.Png:
                return fileType == FileType.PNG;
            case PagePreviewFormat.Jpeg:
                return fileType == FileType.JPEG || fileType == FileType.JPG;
            default:
                return false;
        }
    }
}
