/*
 * Produces raster data from an SVG source. The constructor fixes Width and Height from the
 * source's bounds and renders a page only when those bounds are not positive. Rendering happens
 * once into a cached page, which callers receive only as copies through GetOrRenderPage and
 * ClonePage. Rasterize renders the SvgImage into a page and draws it into a PNG-backed RasterImage
 * that is reused while the size stays the same. The pixel and raw-data members forward to that
 * raster, and Dispose releases the cached page and the raster.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Svg;
using SelneNo.ImageLoadOptions;
using SelneNo.ImageOptions;
using SelneNo.Sources;
using Aspose.Rendering;

[Configuration(FormatKind.Serializable)]
internal sealed class SvgRasterLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IDisposable
{
    /// <summary>
    /// Cached rendered page; it is handed out only as clones, and Dispose disposes it.
    /// </summary>
    [Serialized]
    private GarmenixPage page;

    [Serialized]
    private LoadOptions loadOptions;

    [Serialized]
    private PageSource source;

    private int width;

    private int height;

    private RasterImage raster;

    private SvgImage svgImage;

    [DefaultConstructor]
    private SvgRasterLoader()
    {
    }

    public SvgRasterLoader(PageSource source, LoadOptions loadOptions, SvgImage svgImage)
    {
        this.loadOptions = loadOptions;
        this.source = source;
        this.SetSvgImage(svgImage);
        this.InitializeSize();
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    [Serialized]
    public int Width
    {
        get
        {
            return this.width;
        }
        private set
        {
            this.width = value;
        }
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    [Serialized]
    public int Height
    {
        get
        {
            return this.height;
        }
        private set
        {
            this.height = value;
        }
    }

    /// <summary>
    /// Gets the raster image.
    /// </summary>
    [Serialized]
    public RasterImage Raster
    {
        get
        {
            return this.raster;
        }
        private set
        {
            this.raster = value;
        }
    }

    /// <summary>
    /// Returns null when no page is cached. Otherwise it builds a new page from the cached one's
    /// dpte and dptl values. ICloneable nodes are cloned, while other nodes are added as the same
    /// instances, so the copy shares them with the cache.
    /// </summary>
    public GarmenixPage ClonePage()
    {
        GarmenixPage original = this.page;
        if (original == null)
        {
            return original;
        }
        GarmenixPage clonedPage = new GarmenixPage(original.dpte(), original.dptl());
        clonedPage.dpsv(false);
        GarmenixPage result = clonedPage;
        for (int i = 0; i < original.qov(); i++)
        {
            GarmenixNode node = original[i];
            if (node is ICloneable)
            {
                node = (node as ICloneable).Clone() as GarmenixNode;
                node.dpsv(false);
            }
            result.qoz(node);
        }
        return result;
    }

    private void SetPage(GarmenixPage garmenixPage)
    {
        this.page = garmenixPage;
    }

    public SvgImage GetSvgImage()
    {
        return this.svgImage;
    }

    public void SetSvgImage(SvgImage image)
    {
        this.svgImage = image;
    }

    public bool IsRawDataAvailable
    {
        get
        {
            // These members and the two Load methods read Raster, which is assigned by
            // GetOrCreateRaster when Rasterize runs.
            return this.Raster.IsRawDataAvailable;
        }
    }

    public RawDataSettings RawDataSettings
    {
        get
        {
            return this.Raster.RawDataSettings;
        }
    }

    public string GetSourceName()
    {
        return this.source.Title;
    }

    public void Dispose()
    {
        this.page?.Dispose();
        this.Raster?.Dispose();
        GC.SuppressFinalize(this);
    }

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        this.Raster.LoadPartialArgb32Pixels(rectangle, loader);
    }

    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
    {
        this.Raster.LoadRawData(rectangle, rawDataSettings, loader);
    }

    public RasterImage Rasterize(ImageOptionsBase options, Rectangle bounds)
    {
        GarmenixPage renderedPage = this.GetSvgImage().docd(options, ExportMode.Raster, bounds);
        SvgRasterizationOptions rasterizationOptions = new SvgRasterizationOptions();
        // Null options or null vector settings leave the defaults in place; the page size always
        // comes from the rendered page.
        options?.VectorRasterizationOptions?.CopyTo(rasterizationOptions);
        System.Drawing.Size pageSize = renderedPage.dpti();
        rasterizationOptions.PageSize = (SizeF)GraphicsConversions.ToAspose(pageSize);
        // The returned image is the loader's own Raster, which Dispose disposes.
        RasterImage image = this.GetOrCreateRaster(pageSize.Width, pageSize.Height);
        PageRenderer5.Rasterize(renderedPage, image, rasterizationOptions);
        return image;
    }

    public ConfigNode GetDocumentSource()
    {
        return this.source.GetFont();
    }

    public GarmenixPage GetOrRenderPage()
    {
        GarmenixPage existingPage = this.ClonePage();
        if (existingPage != null)
        {
            return existingPage;
        }
        SvgLoadOptions svgLoadOptions = this.loadOptions as SvgLoadOptions;
        // Loaders built with other option types render with 0 for both default sizes.
        int defaultWidth = (svgLoadOptions == null ? 0 : svgLoadOptions.DefaultWidth);
        int defaultHeight = (svgLoadOptions == null ? 0 : svgLoadOptions.DefaultHeight);
        // Renders from a clone of the source, caches the page and returns a clone, so the caller
        // can dispose its copy without touching the cache.
        this.SetPage(PageRenderer5.RenderPage(this.source.Clone(), defaultWidth, defaultHeight));
        return this.ClonePage();
    }

    private void InitializeSize()
    {
        System.Drawing.RectangleF bounds = this.source.ResolveFormat().bclt();
        Size size = Size.Round(GraphicsConversions.ToAspose(bounds.Size));
        // Size.Round rounds each side, so 99.6 by 0 becomes 100 by 0. A side of zero or less falls
        // back to the rendered page's dimensions.
        if (size.Width <= 0 || size.Height <= 0)
        {
            GarmenixPage renderedPage = this.GetOrRenderPage();
            size = new Size(renderedPage.dptj(), renderedPage.dptk());
            renderedPage.Dispose();
        }
        this.Width = size.Width;
        this.Height = size.Height;
    }

    private RasterImage GetOrCreateRaster(int imageWidth, int imageHeight)
    {
        // The PNG options with an empty memory stream are built on every call, even when the
        // current raster is reused.
        ImageOptionsBase rasterOptions = ImageOptionsRegistry.GetFirstAvailableOptions(new FileFormat[] { FileFormat.Png });
        rasterOptions.Source = new StreamSource(new MemoryStream(0));
        rasterOptions.dqvp = true;
        RasterImage image = this.Raster;
        // Only a raster of exactly the requested size is reused; any other raster is disposed and
        // replaced.
        if (image != null && image.Size == new Size(imageWidth, imageHeight))
        {
            return image;
        }
        image?.Dispose();
        image = (RasterImage)Image.Create(rasterOptions, imageWidth, imageHeight);
        image.uqd(this.GetSvgImage().doce());
        image.bvfg(this.GetSvgImage().doav);
        this.Raster = image;
        return image;
    }
}
