/*
 * Exports an image through a base class that checks its arguments and stores the image and its
 * areas in shared fields. It works out the render rectangle, copies metadata into cloned options
 * when asked, and hands the image to subclass hooks as one image, selected pages or every page,
 * wrapped in BeginExport and EndExport. The same code holds a shadow style whose opacity lives in
 * the colour's alpha channel and a TIFF loader descriptor that checks the header and first
 * directory's tags. It also has a visitor of empty overridable hooks, a writer that emits only
 * encoder settings differing from fixed values, and a holder for two lookup arrays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.FileFormats.Tiff.TiffTagTypes;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

/// <summary>
/// Subclasses read the image, its bounds and the requested area through the protected getters,
/// which Export fills before any hook runs, so they hold the last call's values and are unset
/// before the first call.
/// </summary>
internal abstract class ExporterBase : IImageExporter
{
    private Image exportImage;

    private Rectangle imageBounds;

    private Rectangle exportArea;

    protected abstract string GetFormatName();

    protected abstract bool CanExport(Image image, ImageOptionsBase options);

    protected abstract bool ShouldStopExport();

    protected abstract void ExportSingleImage(Image image, Stream stream, ImageOptionsBase options, Rectangle bounds);

    protected abstract void ExportPage(PageContext context, Image image, Stream stream, ImageOptionsBase options, Rectangle bounds, Rectangle sourceRect);

    /// <summary>
    /// A single instance lives as long as the exporter, so every export made by one exporter object
    /// shares it.
    /// </summary>
    private readonly PdfPageState renderState = new PdfPageState();

    protected ExporterBase()
    {
    }

    /// <summary>
    /// Default permits multipage output; nothing in Export consults it, so it matters only to code
    /// that calls it.
    /// </summary>
    protected virtual bool AllowsMultipageExport()
    {
        return true;
    }

    protected Image GetExportImage()
    {
        return exportImage;
    }

    private void SetExportImage(Image image)
    {
        exportImage = image;
    }

    protected Rectangle GetImageBounds()
    {
        return imageBounds;
    }

    private void SetImageBounds(Rectangle bounds)
    {
        imageBounds = bounds;
    }

    protected Rectangle GetExportArea()
    {
        return exportArea;
    }

    private void SetExportArea(Rectangle area)
    {
        exportArea = area;
    }

    protected PdfPageState GetRenderState()
    {
        return renderState;
    }

    public void Export(Image image, Stream stream, ImageOptionsBase imageOptions)
    {
        Export(image, stream, imageOptions, Rectangle.Empty);
    }

    /// <summary>
    /// Validation runs before any state is stored, so a rejected call leaves the previous export's
    /// fields untouched.
    /// </summary>
    public void Export(Image image, Stream stream, ImageOptionsBase imageOptions, Rectangle rect)
    {
        if (image == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312535837));

        if (stream == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312535824));

        if (imageOptions == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312535847));

        // Only raster, multipage and vector images are accepted; any other Image subtype is
        // rejected here.
        if (!(image is RasterImage) && !(image is MultipageImage) && !(image is VectorImage))
            throw new ArgumentException(StringDecoder.DecodeString(312535866));

        // The render size starts as the caller's rectangle; an empty one falls back to the full
        // image bounds.
        var renderSize = rect;

        SetExportImage(image);

        SetImageBounds(image.Bounds);

        SetExportArea(rect);

        if (renderSize.IsEmpty)
        {
            renderSize = image.Bounds;
        }

        // Vector images ignore the caller's rectangle and always start from their own bounds, even
        // when rect was given.
        if (image is VectorImage)
        {
            renderSize = image.Bounds;

            var vectorOptions = imageOptions.VectorRasterizationOptions;

            if (vectorOptions != null)
            {
                if (!vectorOptions.PageSize.IsEmpty)
                {
                    SizeF size = VectorRasterizationOptions.ComputeAspectSize(vectorOptions.PageSize, (SizeF)renderSize.Size);

                    // Borders are added on both sides, so BorderX 5 and BorderY 3 make the
                    // aspect-fitted size 10 wider and 6 taller before rounding to whole pixels.
                    renderSize = new Rectangle(renderSize.Left, renderSize.Top, (int)Math.Round((double)(size.Width + vectorOptions.BorderX * 2f)), (int)Math.Round((double)(size.Height + vectorOptions.BorderY * 2f)));
                }
            }
        }

        // A non-empty ExportArea in the multipage options overrides every size worked out above,
        // including the vector page size.
        if (imageOptions.MultiPageOptions != null)
        {
            if (!imageOptions.MultiPageOptions.ExportArea.IsEmpty)
            {
                renderSize = imageOptions.MultiPageOptions.ExportArea;
            }
        }

        // From here on the options may be a clone carrying metadata, so later hooks and page
        // option changes act on that object rather than the caller's when KeepMetadata is set.
        imageOptions = ApplyMetadata(image, imageOptions);

        // Three paths follow: a subclass that can export the whole image at once gets one call, a
        // multipage image is split into pages, and anything else goes out as one page with default
        // context.
        if (CanExport(image, imageOptions))
        {
            BeginExport(image, stream, imageOptions, PageContext.CreateDefault(), renderSize, true);

            try
            {
                ExportSingleImage(image, stream, imageOptions, renderSize);
            }
            finally
            {
                // EndExport runs in finally so subclass cleanup happens even when the export hook
                // throws; it receives a new default context rather than the one passed to
                // BeginExport.
                EndExport(true, PageContext.CreateDefault());
            }
        }
        else if (image is IMultipageImage multipageImage)
        {
            var multipageContext = new PageContext();

            multipageContext.SetPageCount(multipageImage.PageCount);

            // The exported count reflects the page selection, so BeginExport learns how many pages
            // will be written before any is.
            multipageContext.SetExportedCount(GetExportedPageCount(multipageImage, imageOptions));

            PageContext context = multipageContext;

            BeginExport(image, stream, imageOptions, context, renderSize, false);

            try
            {
                ExportPages(context, (IMultipageImage)image,
                    stream, imageOptions, renderSize, rect);
            }
            finally
            {
                EndExport(false, context);
            }
        }
        else
        {
            BeginExport(image, stream, imageOptions, PageContext.CreateDefault(), renderSize, false);

            try
            {
                ExportPage(PageContext.CreateDefault(), image, stream, imageOptions, renderSize, rect);
            }
            finally
            {
                EndExport(false, PageContext.CreateDefault());
            }
        }
    }

    /// <summary>
    /// The check is an exact type match: a subclass of TOptions fails just as null or an unrelated
    /// type does, and each failure throws ArgumentException.
    /// </summary>
    internal static TOptions CastOptions<TOptions>(ImageOptionsBase options)
        where TOptions : ImageOptionsBase
    {
        if (options?.GetType() != typeof(TOptions))
        {
            var message = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(36, 1);

            message.AppendLiteral(StringDecoder.DecodeString(312535785));

            message.AppendFormatted(typeof(TOptions));

            message.AppendLiteral(StringDecoder.DecodeString(312690100));

            throw new ArgumentException(message.ToStringAndClear(), StringDecoder.DecodeString(312535711));
        }

        return (TOptions)options;
    }

    protected virtual void BeginExport(Image image, Stream stream, ImageOptionsBase options, PageContext context, Rectangle bounds, bool isSingleImage)
    {
    }

    protected virtual void EndExport(bool isSingleImage, PageContext context)
    {
    }

    /// <summary>
    /// Without KeepMetadata the caller's options object is returned as is; with it a clone gets the
    /// image's EXIF and XMP data, and only if the clone's type can hold each kind.
    /// </summary>
    private static ImageOptionsBase ApplyMetadata(Image image, ImageOptionsBase options)
    {
        if (options.KeepMetadata)
        {
            var metaImageOptions = options.Clone();

            var metaData = SelneNo.Metadata.ImageMetadata.CreateForExport(image, metaImageOptions);

            if (metaImageOptions is SelneNo.Exif.IHasExifData hasExifData)
            {
                hasExifData.ExifData = metaData.ExifData;
            }

            if (metaImageOptions is SelneNo.Xmp.IHasXmpData hasXmpData)
            {
                hasXmpData.XmpData = metaData.XmpData;
            }

            return metaImageOptions;
        }

        return options;
    }

    /// <summary>
    /// Pages and Range modes count the explicit page list, including any duplicates; TimeInterval
    /// counts pages in the interval; every other case, including no options, counts all pages.
    /// </summary>
    private static int GetExportedPageCount(IMultipageImage image, ImageOptionsBase options)
    {
        if (options.MultiPageOptions == null)
        {
            return image.PageCount;
        }

        if (options.MultiPageOptions.Mode == MultiPageMode.Pages || options.MultiPageOptions.Mode == MultiPageMode.Range)
        {
            return options.MultiPageOptions.Pages.Length;
        }

        if (options.MultiPageOptions.Mode == MultiPageMode.TimeInterval && options.MultiPageOptions.TimeInterval != null)
        {
            return GetPagesInTimeInterval(image.Pages, options.MultiPageOptions.TimeInterval).Length;
        }

        return image.PageCount;
    }

    /// <summary>
    /// Each page's start time is the sum of earlier animation frame times, and a page is kept when
    /// that start lies in the inclusive From..To range. Frame times 100, 100, 100 give starts 0,
    /// 100, 200, so an interval of 100 to 200 selects pages 1 and 2. Pages that are not animation
    /// frames add no time and share the next page's start.
    /// </summary>
    private static int[] GetPagesInTimeInterval(Image[] pages, TimeInterval interval)
    {
        int offset = 0;

        var pageIndices = new List<int>();

        for (int j = 0; j < pages.Length; j++)
        {
            if (interval.From <= offset && offset <= interval.To)
            {
                pageIndices.Add(j);
            }

            if (pages[j] is IAnimationFrame frame)
            {
                offset += frame.FrameTime;
            }
        }

        return pageIndices.ToArray();
    }

    private void ExportPages(PageContext context, IMultipageImage image, Stream stream, ImageOptionsBase options, Rectangle bounds, Rectangle sourceRect)
    {
        // The scope puts back the original vector rasterization options when this method returns,
        // because per-page options are written into the shared options object.
        using var optionsScope = new PageOptionsScope(options);

        var multiPageOptions = options.MultiPageOptions;

        if (multiPageOptions != null
            && (multiPageOptions.Mode == MultiPageMode.Pages || multiPageOptions.Mode == MultiPageMode.Range || multiPageOptions.Mode == MultiPageMode.TimeInterval && multiPageOptions.TimeInterval != null))
        {
            // Time-interval selection is worked out again here, so it must give the same list that
            // GetExportedPageCount counted.
            var pages = multiPageOptions.Mode == MultiPageMode.TimeInterval
                ? GetPagesInTimeInterval(image.Pages, options.MultiPageOptions.TimeInterval)
                : multiPageOptions.Pages;

            for (int j = 0; j < pages.Length; j++)
            {
                var i = pages[j];

                // Each requested index is checked only as it is reached, so earlier valid pages
                // are already written when a bad index throws.
                if (i < 0 || i >= image.PageCount)
                    throw new ArgumentException(string.Format(StringDecoder.DecodeString(312535698), i, 0, image.PageCount));

                var pageContext = new PageContext();

                pageContext.SetPageCount(context.GetPageCount());

                pageContext.SetExportedCount(context.GetExportedCount());

                // PageIndex is the page's position in the source image while FrameIndex is its
                // position in the selection; selecting pages 4 and 7 gives frame indices 0 and 1.
                pageContext.SetPageIndex(i);

                pageContext.SetFrameIndex(j);

                var pageImageOptions = optionsScope.GetPageOptions(i);

                ExportPage(pageContext, image.Pages[i], stream, pageImageOptions, bounds, sourceRect);

                // The subclass can end a selected-page export early after any page.
                if (ShouldStopExport())
                    return;
            }

            return;
        }

        // When layers are merged, or the subclass already wants to stop, the whole multipage image
        // is exported once as a single page with default context.
        if (multiPageOptions != null && multiPageOptions.MergeLayers
            || ShouldStopExport())
        {
            ExportPage(PageContext.CreateDefault(), (Image)image, stream, options, bounds, sourceRect);

            return;
        }

        // Cached images hand out pages one at a time and take each back after export; other images
        // have their Pages array read once up front.
        var isCached = image is IImageCache;

        var imageCache = isCached ? (IImageCache)image : null;

        Image[] allPages = isCached ? null : image.Pages;

        for (int i = 0; i < image.PageCount; i++)
        {
            var pageContext = new PageContext();

            pageContext.SetPageCount(context.GetPageCount());

            pageContext.SetExportedCount(context.GetExportedCount());

            pageContext.SetPageIndex(i);

            pageContext.SetFrameIndex(i);

            var localContext = pageContext;

            var pageImageOptions = optionsScope.GetPageOptions(i);

            Image img = isCached ? imageCache.GetImage(i) : allPages[i];

            ExportPage(localContext, img, stream, pageImageOptions, bounds, sourceRect);

            if (isCached)
                imageCache.SetImage(img, i);
        }
    }

    /// <summary>
    /// Changes the given options in place for each page rather than copying them, and Dispose
    /// undoes that change, so it must be disposed after the last page.
    /// </summary>
    private sealed class PageOptionsScope : IDisposable
    {
        private readonly ImageOptionsBase options;

        private readonly VectorRasterizationOptions originalRasterizationOptions;

        public PageOptionsScope(ImageOptionsBase options)
        {
            this.options = options;

            originalRasterizationOptions = options.VectorRasterizationOptions;
        }

        public ImageOptionsBase GetPageOptions(int pageIndex)
        {
            if (options.MultiPageOptions != null && options.MultiPageOptions.PageRasterizationOptions != null)
            {
                // The per-page array is indexed by source page index, so it must have an entry for
                // every page exported.
                options.VectorRasterizationOptions = options.MultiPageOptions.PageRasterizationOptions[pageIndex];
            }

            return options;
        }

        public void Dispose()
        {
            options.VectorRasterizationOptions = originalRasterizationOptions;
        }
    }

    /// <summary>
    /// Carries one export's page position to the ExportPage hook; a new instance is built per page
    /// so hooks never see a later page's values.
    /// </summary>
    protected sealed class PageContext
    {
        private int pageCount;

        private int exportedCount;

        private int pageIndex;

        private int frameIndex;

        public int GetPageCount()
        {
            return pageCount;
        }

        public void SetPageCount(int value)
        {
            pageCount = value;
        }

        public int GetExportedCount()
        {
            return exportedCount;
        }

        public void SetExportedCount(int value)
        {
            exportedCount = value;
        }

        public int GetPageIndex()
        {
            return pageIndex;
        }

        public void SetPageIndex(int value)
        {
            pageIndex = value;
        }

        public int GetFrameIndex()
        {
            return frameIndex;
        }

        public void SetFrameIndex(int value)
        {
            frameIndex = value;
        }

        /// <summary>
        /// Describes a one-page export: one page in total, one exported, at page and frame index 0.
        /// </summary>
        public static PageContext CreateDefault()
        {
            var multipageContext = new PageContext();

            multipageContext.SetPageCount(1);

            multipageContext.SetExportedCount(1);

            multipageContext.SetFrameIndex(0);

            multipageContext.SetPageIndex(0);

            return multipageContext;
        }
    }
}

/// <summary>
/// Opacity has no field of its own; it reads and writes the alpha channel of ShadowColor, so
/// setting either changes the other.
/// </summary>
internal sealed class ShadowStyle
{
    private float spread;

    private System.Drawing.Color shadowColor = System.Drawing.Color.Black;

    /// <summary>
    /// Passing null keeps the defaults of zero spread and opaque black; otherwise spread and colour
    /// are copied, and opacity comes along through the colour's alpha.
    /// </summary>
    public ShadowStyle(ShadowStyle other = null)
    {
        if (other != null)
        {
            Spread = other.Spread;

            ShadowColor = other.ShadowColor;
        }
    }

    [JsonProperty]
    internal float Opacity
    {
        get => ShadowColor.A / 255.0f;

        // The product is truncated by the byte cast, so 0.5 becomes alpha 127 and reads back as
        // about 0.498; values in 0 to 1 map onto alpha 0 to 255.
        set => ShadowColor = System.Drawing.Color.FromArgb((byte)(value * 255.0f), ShadowColor);
    }

    [JsonProperty]
    internal float Spread
    {
        get => spread;

        set => spread = value;
    }

    [JsonProperty]
    internal System.Drawing.Color ShadowColor
    {
        get => shadowColor;

        set => shadowColor = value;
    }
}

internal sealed class TiffLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat => FileFormat.Tiff;

    /// <summary>
    /// Reads the first eight bytes from position 0 and leaves the stream after them; the first two
    /// bytes pick the byte order, which must be a defined value, and the next two must hold 42, the
    /// TIFF version number.
    /// </summary>
    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        if (stream.Length < 8)
        {
            return false;
        }

        stream.Position = 0;

        var header = new byte[8];

        if (stream.Read(header, 0, header.Length) < header.Length)
            return false;

        // BitConverter uses the machine's byte order, so the byte-order mark is read without
        // knowing the file's order yet.
        var tiffByteOrder = (TiffByteOrder)BitConverter.ToUInt16(header, 0);

        // The version field is read in the byte order the header just declared.
        var num = tiffByteOrder == TiffByteOrder.BigEndian
            ? ByteOrderConverter.ReadInt16BigEndian(header, 2)
            : BitConverter.ToInt16(header, 2);

        if (!Enum.IsDefined(typeof(TiffByteOrder), tiffByteOrder) || num != 42)
            return false;

        return HasEnoughImageData(stream, loadOptions, tiffByteOrder);
    }

    /// <summary>
    /// With no load options the mode is MaximalRecover, which skips the check below and accepts the
    /// file on its header alone.
    /// </summary>
    private static bool HasEnoughImageData(StreamContainer stream, LoadOptions loadOptions, TiffByteOrder byteOrder)
    {
        var dataRecoveryMode = loadOptions != null
            ? loadOptions.DataRecoveryMode
            : DataRecoveryMode.MaximalRecover;

        if (dataRecoveryMode < DataRecoveryMode.MaximalRecover)
        {
            var streamReader = TiffStreamFactory.GetTiffReader(stream, byteOrder, false);

            // Tag reading is done with exceptions turned off so a damaged directory yields null or
            // an empty array instead of throwing; the finally turns them back on for later users
            // of the reader.
            long firstIfdOffset = streamReader.InitialOffset & 255;

            firstIfdOffset = streamReader.ResolveIfdOffset(firstIfdOffset);

            streamReader.ThrowExceptions = false;

            TiffDataType[] list;

            try
            {
                list = TiffMetadataReader.ReadTagArray(streamReader, firstIfdOffset);
            }
            finally
            {
                streamReader.ThrowExceptions = true;
            }

            if (list == null || list.Length == 0)
                return false;

            // The count starts at 1 and gains one for each ImageWidth, ImageLength or SubIfd tag,
            // so a directory with both width and length reaches 3 and passes.
            int ifdCounter = 1;

            foreach (var value1 in list)
            {
                var tag = value1.TagId;

                if (tag == TiffTags.ImageWidth || tag == TiffTags.ImageLength || tag == TiffTags.SubIfd)
                {
                    ifdCounter++;
                }
                else if (tag == TiffTags.Compression && dataRecoveryMode == DataRecoveryMode.None)
                {
                    // Only in None mode does an unsupported compression lower the count; width,
                    // length and an unsupported scheme give 2 and reject the file. A compression
                    // tag with no values is treated as value 1.
                    if (value1 is TiffShortType compressionValue)
                    {
                        var compressions = compressionValue.Values;

                        var compression = compressions.Length == 0
                            ? 1
                            : compressions[0];

                        if (!TiffMetadataReader.GetSupportedCompressions().Contains((TiffCompressions)(ushort)compression))
                        {
                            ifdCounter--;
                        }
                    }
                }
            }

            return ifdCounter >= 3;
        }

        return true;
    }

    public IImageLoader CreateInstance()
    {
        return new TiffLoader();
    }
}

/// <summary>
/// Every hook does nothing by default and ShouldDescendGr returns true, so a subclass overrides
/// only the element types it cares about.
/// </summary>
internal class ElementVisitor
{
    [PortingHint(true)]
    public virtual void EnterPaperSettings(PaperSettings element)
    {
    }

    [PortingHint(true)]
    public virtual void LeavePaperSettings(PaperSettings element)
    {
    }

    [PortingHint(true)]
    public virtual void AddPath(ShapeGroup2 element)
    {
    }

    [PortingHint(true)]
    public virtual void RemovePath(ShapeGroup2 element)
    {
    }

    [PortingHint(true)]
    public virtual void ApplyState(TextShape2 element)
    {
    }

    [PortingHint(true)]
    public virtual void AddClip(CompositeShape element)
    {
    }

    [PortingHint(true)]
    public virtual void RemoveClip(CompositeShape element)
    {
    }

    [PortingHint(true)]
    public virtual void AddBrush(ClosedShape element)
    {
    }

    [PortingHint(true)]
    public virtual void RemoveBrush(ClosedShape element)
    {
    }

    [PortingHint(true)]
    public virtual void ApplyOperation(PolylineShape element)
    {
    }

    [PortingHint(true)]
    public virtual void ApplyFilter(BezierCurve2 element)
    {
    }

    [PortingHint(true)]
    public virtual void ApplyStyle(PictureShape element)
    {
    }

    [PortingHint(true)]
    public virtual void VisitBnf(OutlineAnchor element)
    {
    }

    [PortingHint(true)]
    public virtual void VisitHeadingElement(HeadingElement element)
    {
    }

    [PortingHint(true)]
    public virtual void VisitCag(TextField element)
    {
    }

    [PortingHint(true)]
    public virtual void VisitLabeledShape(LabeledShape element)
    {
    }

    [PortingHint(true)]
    public virtual void VisitAnt(DropDownField element)
    {
    }

    [PortingHint(true)]
    public virtual void VisitLzl(ConditionalAcceptor element)
    {
    }

    [PortingHint(true)]
    public virtual void VisitTextAnnotation(TextAnnotation element)
    {
    }

    [PortingHint(true)]
    public virtual bool ShouldDescendGr(TaggedNode element)
    {
        return true;
    }

    [PortingHint(true)]
    public virtual void LeaveGr(TaggedNode element)
    {
    }
}

/// <summary>
/// Writes encoder settings through the packed writer base, leaving out empty tables and any setting
/// equal to the value it is compared against.
/// </summary>
internal sealed class TiffTagWriter2 : PackedWriter, IFlushable
{
    private EncoderParameters2 parameters;

    private ContainerRef container;

    public TiffTagWriter2(ContainerRef container, EncoderParameters2 parameters, BigEndianWriter writer) : base(writer)
    {
        this.parameters = parameters;

        this.container = container;
    }

    /// <summary>
    /// Settings are written in a fixed order, and the last value is written only when the container
    /// currently has a target.
    /// </summary>
    public void Flush()
    {
        EncoderParameters2 a = parameters;

        if (a.GetTableOne().Length != 0)
        {
            WriteDeltaDoubleArray(a.GetTableOne(), 6, false);
        }

        if (a.GetTableTwo().Length != 0)
        {
            WriteDeltaDoubleArray(a.GetTableTwo(), 7, false);
        }

        if (a.GetTableThree().Length != 0)
        {
            WriteDeltaDoubleArray(a.GetTableThree(), 8, false);
        }

        if (a.GetTableFour().Length != 0)
        {
            WriteDeltaDoubleArray(a.GetTableFour(), 9, false);
        }

        if (a.GetGainFactor() != 0.039625)
        {
            WriteReal(a.GetGainFactor(), 9, true);
        }

        if (a.GetDepth() != 7)
        {
            WriteReal(a.GetDepth(), 10, true);
        }

        if (a.GetPasses() != 1)
        {
            WriteReal(a.GetPasses(), 11, true);
        }

        if (a.GetWindowSize() != -1)
        {
            WriteInteger(a.GetWindowSize(), 10, false);
        }

        if (a.GetBlockSize() != -1)
        {
            WriteInteger(a.GetBlockSize(), 11, false);
        }

        if (a.GetTableFive().Length != 0)
        {
            WriteDeltaIntArray(a.GetTableFive(), 12, true);
        }

        if (a.GetTableSix().Length != 0)
        {
            WriteDeltaIntArray(a.GetTableSix(), 13, true);
        }

        // The flag is written only when true, so false is left out just like the other values at
        // their compared value.
        if (a.GetUseFlag())
        {
            WriteBool(a.GetUseFlag(), 14, true);
        }

        if (a.GetThreshold() != 0)
        {
            WriteInteger(a.GetThreshold(), 17, true);
        }

        if (a.GetRatio() != 0.06)
        {
            WriteReal(a.GetRatio(), 18, true);
        }

        if (a.GetMaxCount() != 0)
        {
            WriteInteger(a.GetMaxCount(), 19, true);
        }

        if (a.GetLimit() != 0)
        {
            WriteInteger(a.GetLimit(), 20, false);
        }

        if (a.GetOffset() != 0)
        {
            WriteInteger(a.GetOffset(), 21, false);
        }

        if (container.GetTarget() != null)
        {
            WriteInteger(a.GetMinimumValue(), 19, false);
        }
    }
}

/// <summary>
/// Holds two ushort arrays that start null and stay null until a setter stores one; the setters
/// keep the given array as is.
/// </summary>
internal sealed class LookupTables7
{
    private ushort[] primaryLookup;

    private ushort[] secondaryLookup;

    public ushort[] GetPrimaryLookup()
    {
        return primaryLookup;
    }

    public void SetPrimaryLookup(ushort[] value)
    {
        primaryLookup = value;
    }

    public ushort[] GetSecondaryLookup()
    {
        return secondaryLookup;
    }

    public void SetSecondaryLookup(ushort[] value)
    {
        secondaryLookup = value;
    }
}
