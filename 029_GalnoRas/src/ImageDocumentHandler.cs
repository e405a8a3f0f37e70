/*
 * Serves one image as a one-page viewer document. LoadDocument takes the image from MetadataCache
 * into Payload and then corrects JPEG orientation from EXIF data. Load applies the default font on
 * its first call and whenever DefaultFontName changes, and on every call it captures view-info
 * options that CreateViewInfo uses to size the single page. SaveTo and CreateRasterizationOptions
 * attach rasterization settings when Payload is one of the four vector types. Payload, _firstRun
 * and _defaultFontName are shared across calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using SelneNo;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageOptions;
using SelneNo.Exif;
using FileType = GalnoRas.Viewer.FileType;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;

internal sealed class ImageDocumentHandler : DocumentViewerBase<Image>
{
    /// <summary>
    /// Stays null unless the last options passed to Load were ViewInfoOptions.
    /// </summary>
    private ViewInfoOptions _viewInfoOptions;
    /// <summary>
    /// Last default font name seen by Load, kept to detect a change on later calls.
    /// </summary>
    private string _defaultFontName;
    /// <summary>
    /// Ensures font setup runs on the first Load even when the name matches the initial null.
    /// </summary>
    private bool _firstRun = true;

    public ImageDocumentHandler(ILogger logger)
        : base(logger)
    {
    }
    private ViewInfoOptions ViewInfoOptions
    {
        get { return _viewInfoOptions; }
        set { _viewInfoOptions = value; }
    }

    public PageOrientation GetPageOrientation()
    {
        // A narrower-than-tall image is Portrait, a wider one is Landscape, and equal sides give
        // Square.
        if (Payload.Width < Payload.Height)
        {
            return PageOrientation.Portrait;
        }
        if (Payload.Width > Payload.Height)
        {
            return PageOrientation.Landscape;
        }
        return PageOrientation.Square;
    }

    /// <summary>
    /// Gets document type.
    /// </summary>
    public FileType GetFileType2()
    {
        if (PageCount == FileType.GIF)
        {
            return FileType.GIF;
        }
        if (PageCount == FileType.JPG || PageCount == FileType.JPEG)
        {
            return FileType.JPG;
        }
        return FileType.PNG;
    }

    /// <summary>
    /// Gets document stream.
    /// </summary>
    public Stream OpenStream()
    {
        return SourceStream;
    }

    private bool IsEmfFormat()
    {
        return Payload is EmfImage;
    }

    private bool IsWmfFormat()
    {
        return Payload is WmfImage;
    }

    private bool IsOdgFormat()
    {
        return Payload is OdgImage;
    }

    private bool IsOtgFormat()
    {
        return Payload is OtgImage;
    }

    protected override int CountPages()
    {
        // Images are always reported as a single page.
        return 1;
    }

    /// <summary>
    /// Is image vector format such as EMF, WMF, ODG, OTG (supports only rasterization)
    /// </summary>
    public bool IsVector()
    {
        return IsEmfFormat() || IsWmfFormat() || IsOdgFormat() || IsOtgFormat();
    }

    /// <summary>
    /// Chooses the options type from Payload's runtime type and throws for any non-vector image, so
    /// callers check IsVector first, as SaveTo does. PageSize is set to the image's own size.
    /// </summary>
    public VectorRasterizationOptions CreateRasterizationOptions()
    {
        VectorRasterizationOptions options;
        if (IsEmfFormat())
        {
            options = new EmfRasterizationOptions();
        }
        else if (IsWmfFormat())
        {
            options = new WmfRasterizationOptions();
        }
        else if (IsOdgFormat())
        {
            options = new OdgRasterizationOptions();
        }
        else if (IsOtgFormat())
        {
            options = new OtgRasterizationOptions();
        }
        else
        {
            throw new InvalidOperationException(Resources.InternalServerError);
        }
        options.PageSize = Payload.Size;
        return options;
    }

    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken token)
    {
        // The cache is keyed by file path, and the container it outputs supplies the image.
        MetadataCache.Instance.TryGet(loadOptions.FilePath, EagerLoadContext.Create(loadOptions, viewOptions), Logger, out var container);

        Payload = container.ImageContainer;

        // Must run after Payload is assigned, because it reads and rotates Payload in place.
        ApplyOrientation();
    }

    /// <summary>
    /// Maps EXIF orientation to a rotation: 3 and 4 give 180°, 5 and 6 give 90°, and 7 and 8 give
    /// 270°. 2, 4, 5 and 7 also add a horizontal flip, so 5 becomes Rotate90 combined with FlipX.
    /// 1, or any other value, leaves the image unchanged.
    /// </summary>
    private void ApplyOrientation()
    {
        if (Payload.FileFormat == FileFormat.Jpeg)
        {
            if (Payload is JpegImage jpegImage)
            {
                JpegExifData exifData = jpegImage.ExifData;
                if (exifData != null)
                {
                    RotateFlipType imageFlipType = RotateFlipType.RotateNoneFlipNone;
                    int imageOrientation = (int)exifData.Orientation;

                    if (imageOrientation == 3 || imageOrientation == 4)
                        imageFlipType = RotateFlipType.Rotate180FlipNone;
                    else if (imageOrientation == 5 || imageOrientation == 6)
                        imageFlipType = RotateFlipType.Rotate90FlipNone;
                    else if (imageOrientation == 7 || imageOrientation == 8)
                        imageFlipType = RotateFlipType.Rotate270FlipNone;

                    // The flip is OR-ed onto whatever rotation the previous branch chose.
                    if (imageOrientation == 2 || imageOrientation == 4 || imageOrientation == 5 || imageOrientation == 7)
                        imageFlipType |= RotateFlipType.RotateNoneFlipX;

                    jpegImage.RotateFlip(imageFlipType);
                }
            }
        }
    }
    /// <summary>
    /// Loads from a stream with the same arguments as LoadImage and stores the result as Payload.
    /// </summary>
    private void LoadDocumentStream(Stream documentStream)
    {
        Payload = ImageLoader3.Load(documentStream, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
    }
    /// <summary>
    /// Mutates the caller's saveOptions by attaching rasterization settings for vector images
    /// before saving.
    /// </summary>
    public void SaveTo(Stream stream, ImageOptionsBase saveOptions)
    {
        if (IsVector())
        {
            saveOptions.VectorRasterizationOptions = CreateRasterizationOptions();
        }

        Payload.Save(stream, saveOptions);
    }

    /// <summary>
    /// The font is applied only on the first call or after DefaultFontName changes, which avoids
    /// resetting it on every call. The view-info options are refreshed every time.
    /// </summary>
    public override void Load(BaseViewOptions viewOptions)
    {
        if (_firstRun)
        {
            ExtractDefaultFontName(viewOptions);
            ApplyFontSetting(viewOptions);
            _firstRun = false;
        }
        else if (FontOptionsChanged(viewOptions))
        {
            ExtractDefaultFontName(viewOptions);
            ApplyFontSetting(viewOptions);
        }

        ExtractViewInfoOptions(viewOptions);
    }
    private void ExtractViewInfoOptions(BaseViewOptions viewOptions)
    {
        ViewInfoOptions = viewOptions as ViewInfoOptions;
    }
    private void ExtractDefaultFontName(BaseViewOptions viewOptions)
    {
        _defaultFontName = viewOptions.DefaultFontName;
    }

    /// <summary>
    /// Only EMF, WMF and ODG receive the font; OTG does not. The assignment goes to a static
    /// setting, so it applies beyond this handler. An empty name leaves the previous setting in
    /// place.
    /// </summary>
    private void ApplyFontSetting(BaseViewOptions viewOptions)
    {
        if (IsEmfFormat() || IsWmfFormat() || IsOdgFormat())
        {
            if (!string.IsNullOrEmpty(viewOptions.DefaultFontName))
            {
                // Set default font name for rendering of EMF, WMF or ODG documents.
                SelneNo.FontSettings.DefaultFontName = viewOptions.DefaultFontName;
            }
        }
    }

    private bool FontOptionsChanged(BaseViewOptions viewOptions)
    {
        // Compares by string value; a null and an empty name count as different.
        if (_defaultFontName != viewOptions.DefaultFontName)
            return true;
        return false;
    }

    protected override ViewInfo CreateViewInfo(CancellationToken token)
    {
        var tabs = new List<Page>();

        var width = Payload.Width;
        var height = Payload.Height;

        // Without view-info options, or when the requested size already matches, the page keeps
        // the image's native size.
        if (ViewInfoOptions != null)
        {
            if (!ImageUtils.IsSizeMatch(ViewInfoOptions.Width, ViewInfoOptions.Height, ViewInfoOptions.MaxWidth, ViewInfoOptions.MaxHeight, Payload.Width, Payload.Height))
            {
                Pair<int> calculatedSize = ImageUtils.CalculateSize(ViewInfoOptions.Width, ViewInfoOptions.Height, Payload.Width, Payload.Height, ViewInfoOptions.MaxWidth, ViewInfoOptions.MaxHeight);
                width = calculatedSize.First;
                height = calculatedSize.Second;
            }
        }

        // Exactly one page, numbered 1, is reported.
        tabs.Add(new Page(1, true, width, height));

        return new ViewInfo(PageCount, tabs);
    }

    public static Image LoadImage(Stream documentStream)
    {
        // Static loader that works without a handler instance, using the same reader flag and
        // notice as LoadDocumentStream.
        return ImageLoader3.Load(documentStream, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
    }

    public static Image LoadImageWithoutOptions(Stream documentStream)
    {
        // Loads without the reader flag or notice lookup, passing true and an empty string
        // instead.
        return ImageLoader3.Load(documentStream, true, string.Empty);
    }
}
