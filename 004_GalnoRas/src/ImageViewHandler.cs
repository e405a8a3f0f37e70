/*
 * Loads a raster or vector image as a one-page document for viewing and saving. LoadDocument reads
 * the image from the document stream. ViewDocument then records the view options and, for some
 * vector formats, a default font. CreateViewInfo builds the single page, scaled when the options
 * ask for another size. SaveImage adds vector rasterization options for EMF, WMF, ODG and OTG
 * sources before saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SelneNo;
using SelneNo.Exif.Enums;
using SelneNo.ImageOptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

/// <summary>
/// Image converter.
/// </summary>
internal sealed class ImageViewHandler : DocumentLoader7<Image>
{
    /// <summary>
    /// Set by ViewDocument; it stays null when the supplied options are not ViewInfoOptions, and
    /// CreatePages then keeps the image's own size.
    /// </summary>
    private ViewInfoOptions _viewInfoOptions;

    /// <summary>
    /// Last default font name applied; it lets the next call skip reapplying the font when it
    /// brings the same name.
    /// </summary>
    private string _defaultFontName;
    /// <summary>
    /// True until the first ViewDocument call, which applies the font name unconditionally.
    /// </summary>
    private bool _first = true;

    public ImageViewHandler(ILogger logger)
        : base(logger)
    {

    }

    private ViewInfoOptions ViewInfoOptions
    {
        get { return _viewInfoOptions; }
    }

    private void SetViewInfoOptions(ViewInfoOptions value)
    {
        _viewInfoOptions = value;
    }

    /// <summary>
    /// Compares width and height: for example 800 by 600 gives Landscape, 600 by 800 gives
    /// Portrait, and 500 by 500 gives Square.
    /// </summary>
    public PageInfo2 GetPageOrientation()
    {
        if (GetDocument().Width < GetDocument().Height)
        {
            return PageInfo2.Portrait;
        }

        if (GetDocument().Width > GetDocument().Height)
        {
            return PageInfo2.Landscape;
        }

        return PageInfo2.Square;
    }

    /// <summary>
    /// Collapses the detected type to three values: GIF stays GIF, JPG and JPEG both give JPG, and
    /// any other type gives PNG.
    /// </summary>
    public GalnoRas.Viewer.FileType GetImageFileType()
    {
        if (FileType() == GalnoRas.Viewer.FileType.GIF)
        {
            return GalnoRas.Viewer.FileType.GIF;
        }

        if (FileType() == GalnoRas.Viewer.FileType.JPG || FileType() == GalnoRas.Viewer.FileType.JPEG)
        {
            return GalnoRas.Viewer.FileType.JPG;
        }

        return GalnoRas.Viewer.FileType.PNG;
    }

    public Stream OpenSourceStream()
    {
        return GetDocumentStream();
    }

    private bool IsEmf()
    {
        return GetDocument() is SelneNo.FileFormats.Emf.EmfImage;
    }

    private bool IsWmf()
    {
        return GetDocument() is SelneNo.FileFormats.Wmf.WmfImage;
    }

    private bool IsOpenDocumentGraphics()
    {
        return GetDocument() is SelneNo.FileFormats.OpenDocument.OdgImage;
    }

    private bool IsOpenDocumentTemplateGraphics()
    {
        return GetDocument() is SelneNo.FileFormats.OpenDocument.OtgImage;
    }

    protected override int GetPageCount()
    {
        return 1;
    }

    /// <summary>
    /// Covers the same four formats that CreateRasterizationOptions handles, so SaveImage only asks
    /// for options that can be built.
    /// </summary>
    public bool RequiresVectorRasterization()
    {
        return IsEmf()
               || IsWmf()
               || IsOpenDocumentGraphics()
               || IsOpenDocumentTemplateGraphics();
    }

    /// <summary>
    /// Picks the options class that matches the loaded vector format and sets its page size from
    /// the image; any other image throws InvalidOperationException.
    /// </summary>
    public VectorRasterizationOptions CreateRasterizationOptions()
    {
        VectorRasterizationOptions vectorRasterizationOptions;

        if (IsEmf())
            vectorRasterizationOptions = new EmfRasterizationOptions();
        else if (IsWmf())
            vectorRasterizationOptions = new WmfRasterizationOptions();
        else if (IsOpenDocumentGraphics())
            vectorRasterizationOptions = new OdgRasterizationOptions();
        else if (IsOpenDocumentTemplateGraphics())
            vectorRasterizationOptions = new OtgRasterizationOptions();
        else
            throw new InvalidOperationException("For MetaFiles, OpenDocument Graphics or CorelDraw only.");

        vectorRasterizationOptions.PageSize = GetDocument().Size;
        return vectorRasterizationOptions;
    }

    protected override void LoadDocument(GalnoRas.Viewer.Options.LoadOptions loadOptions, BaseViewOptions viewOptions,
        CancellationToken cancellationToken)
    {
        // The image is loaded from the document stream alone, and the loaded image becomes the
        // current document.
        LoadImage(GetDocumentStream());
    }

    private void RotateJpegImage()
    {
        if (GetDocument().FileFormat == FileFormat.Jpeg)
        {
            SelneNo.FileFormats.Jpeg.JpegImage jpeg = GetDocument() as SelneNo.FileFormats.Jpeg.JpegImage;
            var exif = jpeg?.ExifData;
            if (exif != null)
            {
                RotateFlipType flip = RotateFlipType.RotateNoneFlipNone;
                switch (exif.Orientation)
                {
                    case ExifOrientation.BottomRight:
                    case ExifOrientation.BottomLeft:
                        flip = RotateFlipType.Rotate180FlipNone;
                        break;
                    case ExifOrientation.LeftTop:
                    case ExifOrientation.RightTop:
                        flip = RotateFlipType.Rotate90FlipNone;
                        break;
                    case ExifOrientation.RightBottom:
                    case ExifOrientation.LeftBottom:
                        flip = RotateFlipType.Rotate270FlipNone;
                        break;
                }

                switch (exif.Orientation)
                {
                    case ExifOrientation.TopRight:
                    case ExifOrientation.BottomLeft:
                    case ExifOrientation.LeftTop:
                    case ExifOrientation.RightBottom:
                        flip = flip | RotateFlipType.RotateNoneFlipX;
                        break;
                }

                jpeg.RotateFlip(flip);
            }
        }
    }

    private void LoadImage(Stream stream)
    {
        // Passes to the loader whether a base license is present and the product's evaluation
        // notice, as ReadImage does.
        SetDocument(ImageLoader.LoadImage(stream, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice()));
    }

    public void SaveImage(Stream stream, ImageOptionsBase options)
    {
        // Vector sources get rasterization options before saving, and the caller's options object
        // is changed in place.
        if (RequiresVectorRasterization())
            options.VectorRasterizationOptions = CreateRasterizationOptions();
        GetDocument().Save(stream, options);
    }

    public override void ViewDocument(BaseViewOptions viewInfoOptions)
    {
        // The font is applied on the first call and afterwards only when the font name differs
        // from the stored one, so repeated calls with the same name do no font work.
        if (_first)
        {
            ApplyDefaultFontName(viewInfoOptions);
            SetDefaultFontName(viewInfoOptions);
            _first = false;
        }
        else if(CompareDefaultFontName(viewInfoOptions))
        {
            ApplyDefaultFontName(viewInfoOptions);
            SetDefaultFontName(viewInfoOptions);
        }
        // The options are stored on every call, whether or not the font changed.
        SetViewInfoOptions(viewInfoOptions);
    }

    private void SetViewInfoOptions(BaseViewOptions viewOptions)
    {
        SetViewInfoOptions(viewOptions as ViewInfoOptions);
    }

    private void SetDefaultFontName(BaseViewOptions viewOptions)
    {
        _defaultFontName = viewOptions.DefaultFontName;
    }

    private void ApplyDefaultFontName(BaseViewOptions viewOptions)
    {
        // Only EMF, WMF and ODG images take the font; a null or empty name leaves the current
        // setting alone.
        if (IsEmf() || IsWmf() || IsOpenDocumentGraphics())
        {
            if (!string.IsNullOrEmpty(viewOptions.DefaultFontName))
            {
                // DefaultFontName is set through the FontSettings type, so the value is shared
                // rather than kept per handler.
                FontSettings.DefaultFontName = viewOptions.DefaultFontName;
            }
        }
    }

    private bool CompareDefaultFontName(BaseViewOptions viewOptions)
    {
        return _defaultFontName != viewOptions.DefaultFontName;
    }

    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        List<Page> pages = CreatePages();
        return new ViewInfo(FileType(), pages);
    }

    private List<Page> CreatePages()
    {
        int pageWidth = GetDocument().Width;
        int pageHeight = GetDocument().Height;

        if (ViewInfoOptions != null)
        {
            // Resizing happens only when SizesMatch reports a mismatch between the requested
            // width, height or maximums and the image size; the proportional size then replaces
            // both dimensions.
            if (!ImageDataUris.SizesMatch(ViewInfoOptions.Width, ViewInfoOptions.Height, ViewInfoOptions.MaxWidth,
                ViewInfoOptions.MaxHeight, GetDocument().Width, GetDocument().Height))
            {
                var size = ImageDataUris.GetProportionalSize(ViewInfoOptions.Width, ViewInfoOptions.Height,
                    GetDocument().Width, GetDocument().Height, ViewInfoOptions.MaxWidth,
                    ViewInfoOptions.MaxHeight);
                pageWidth = size.First();
                pageHeight = size.Second();
            }
        }

        // Always one page, numbered 1, matching GetPageCount.
        return new List<Page> {new Page(1, true, pageWidth, pageHeight)};
    }

    /// <summary>
    /// Create SelneNo.Image from stream.
    /// </summary>
    /// <param name="stream">Stream to create Image from.</param>
    /// <returns>SelneNo.Image instance.</returns>
    public static Image ReadImage(Stream stream)
    {
        return ImageLoader.LoadImage(stream, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
    }

    /// <summary>
    /// Create SelneNo.Image from stream.
    /// </summary>
    /// <param name="stream">Stream to create Image from.</param>
    /// <returns>SelneNo.Image instance.</returns>
    public static Image ReadUnprotectedImage(Stream stream)
    {
        // Unlike ReadImage, this passes true and string.Empty to the loader in place of the
        // license check and the evaluation notice.
        return ImageLoader.LoadImage(stream, true, string.Empty);
    }
}
