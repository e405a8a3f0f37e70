using System;
using System.IO;
using SelneNo.FileFormats.Svg;
using SelneNo;
using Newtonsoft.Json;
using SelneNo.ImageOptions;
using SelneNo.ImageLoadOptions;
using SelneNo.Sources;


/// <summary>
/// An SVG image loader implementation.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class SvgImageLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IDisposable
{
    /// <summary>
    /// The page
    /// </summary>
    [JsonProperty]
    private PaperSettings garmenixPage;

    /// <summary>
    /// The options
    /// </summary>
    [JsonProperty]
    private LoadOptions options;

    /// <summary>
    /// The section
    /// </summary>
    [JsonProperty]
    private SvgElement3 section;

    /// <summary>
    /// The width
    /// </summary>
    private int width;

    /// <summary>
    /// The height
    /// </summary>
    private int height;

    /// <summary>
    /// The image
    /// </summary>
    private RasterImage innerImage;

    /// <summary>
    /// The image
    /// </summary>
    private SvgImage svgImage;

    /// <summary>
    /// Initializes a new instance of the <see cref="SvgImageLoader"/> class.
    /// </summary>
    /// <param name="section">The section.</param>
    /// <param name="options">The options.</param>
    /// <param name="svgImage">An images, that must be input</param>
    public SvgImageLoader(SvgElement3 section, LoadOptions options, SvgImage svgImage)
    {
        // Order matters: Initialize reads section and may reach GetOrLoadPage, which reads
        // options, so both must be assigned first.
        this.options = options;
        this.section = section;
        this.SetSvgImage(svgImage);
        this.Initialize();
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <value>The width.</value>
    [JsonProperty]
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
    /// <value>The height.</value>
    [JsonProperty]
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
    /// Gets the image.
    /// </summary>
    /// <value>The image.</value>
    [JsonProperty]
    public RasterImage Image
    {
        get
        {
            return this.innerImage;
        }

        private set
        {
            this.innerImage = value;
        }
    }

    /// <summary>
    /// Copies the pages.
    /// </summary>
    /// <returns></returns>
    public PaperSettings ClonePage()
    {
        // A null page means nothing has been loaded yet, and null is returned for it.
        // GetOrLoadPage relies on that.
        PaperSettings clonedPages = this.garmenixPage;
        if (clonedPages == null)
        {
            return clonedPages;
        }
        
        PaperSettings pagesCopy = new PaperSettings(clonedPages.GetSize(), clonedPages.GetTray());
        pagesCopy.SetEnabled(false);
        // Only ICloneable children are copied and disabled. Any other child is added as the same
        // instance, so it stays shared with the stored page.
        for (int i = 0; i < clonedPages.ChildCount(); i++)
        {
            SceneNode page = clonedPages[i];
            if (page is ICloneable icloneable)
            {
                page = icloneable.Clone() as SceneNode;
                page.SetEnabled(false);
            }

            pagesCopy.AddChild(page);
        }

        return pagesCopy;
    }

    /// <summary>
    /// Sets the clone pages.
    /// </summary>
    /// <param name="clonePages"></param>
    private void SetPage(PaperSettings clonePages)
    {
        this.garmenixPage = clonePages;
    }

    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <returns>The <see cref="SvgImage"/> instance</returns>
    public SvgImage GetSvgImage()
    {
        return this.svgImage;
    }

    /// <summary>
    /// Sets the image.
    /// </summary>
    /// <param name="value">The svg image value.</param>
    public void SetSvgImage(SvgImage value)
    {
        this.svgImage = value;
    }

    /// <summary>
    /// Gets a value indicating whether this image has raw row data.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance has raw row data; otherwise, <c>false</c>.
    /// </value>
    public bool IsRawDataAvailable
    {
        get { return this.Image.IsRawDataAvailable; }
    }

    /// <summary>
    /// Gets the settings of the raw data.
    /// </summary>
    /// <value>
    /// <c>null</c> if the raw data is not available.
    /// </value>
    public RawDataSettings RawDataSettings
    {
        get { return this.Image.RawDataSettings; }
    }

    /// <summary>
    /// Gets the metadata.
    /// </summary>
    /// <returns>SVG metadata.</returns>
    public string GetMetadataXml()
    {
        return this.section.MetadataInnerXml;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or
    /// resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        // Disposes the stored page and the cached raster image. The SvgImage passed to the
        // constructor is not disposed here.
        this.garmenixPage?.Dispose();
        this.Image?.Dispose();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Loads a part of pixels as ARGB32 values.
    /// </summary>
    /// <param name="rectangle">The pixel part.</param>
    /// <param name="loader">The partial pixel loader.</param>
    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        this.Image.LoadPartialArgb32Pixels(rectangle, loader);
    }

    /// <summary>
    /// Loads a raw data by rectangles
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="rawDataSettings">The raw data settings.</param>
    /// <param name="partialLoader">The partial loader.</param>
    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader partialLoader)
    {
        this.Image.LoadRawData(rectangle, rawDataSettings, partialLoader);
    }

    /// <summary>
    /// Converts to raster image.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <param name="bounds">The rectangle.</param>
    /// <returns>The raster image.</returns>
    public RasterImage Rasterize(ImageOptionsBase options, Rectangle bounds)
    {
        // Works on a copy, so rendering leaves the stored page unchanged. A page must already be
        // loaded, because ClonePage returns null before that.
        PaperSettings vectorImages = ClonePage();

        SvgRasterizationOptions vectorRasterizationOptions = new SvgRasterizationOptions();
        if (options != null)
        {
            // The caller's vector options are copied onto a fresh SVG options object. The page
            // size is then always taken from the page, replacing any copied value.
            options.VectorRasterizationOptions?.CopyTo(vectorRasterizationOptions);
        }
        
        System.Drawing.Size pageSize = vectorImages.GetPixelSize();
        vectorRasterizationOptions.PageSize = (SizeF)GeometryConverter2.FromDrawing(pageSize);
        // Reuses the cached image when its size already matches the page.
        RasterImage rasterImage = this.CreateCacheImage(pageSize.Width, pageSize.Height);
        RenderingHelper.ApplyRasterization(vectorImages, rasterImage, vectorRasterizationOptions);
        return rasterImage;
    }

    /// <summary>
    /// Gets the root node of the section.
    /// </summary>
    /// <returns>The root node.</returns>
    public SvgElement2 GetSectionInfo()
    {
        return this.section.GetRootNode();
    }

    /// <summary>
    /// Gets a copy of the page, rendering it first when it is not loaded yet.
    /// </summary>
    /// <returns>The page copy.</returns>
    public PaperSettings GetOrLoadPage()
    {
        // Renders at most once: after a page is stored, later calls only return copies of it.
        // Defaults of 0 × 0 are used when options is not SvgLoadOptions.
        PaperSettings page = ClonePage();
        if (page != null)
        {
            return page;
        }

        SvgLoadOptions loadOptions = options as SvgLoadOptions;
        int defaultWidth = loadOptions == null ? 0 : loadOptions.DefaultWidth;
        int defaultHeight = loadOptions == null ? 0 : loadOptions.DefaultHeight;
        SetPage(RenderingHelper.RenderPage(section.Duplicate(), defaultWidth, defaultHeight));
        // Returns a copy rather than the stored page, so the caller owns what it receives.
        return ClonePage();
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void Initialize()
    {
        System.Drawing.RectangleF pageSize = section.GetPaintServer().apif();
        // Rounds to whole pixels; e.g. 99.6 × 0.4 becomes 100 × 0, which then takes the rendering
        // path below.
        Size intPageSize = Size.Round(GeometryConverter2.FromDrawing(pageSize.Size));
        // A width or height of zero or less means the declared bounds are unusable. The page is
        // rendered instead, and its pixel size is used.
        if (intPageSize.Width <= 0 || intPageSize.Height <= 0)
        {
            PaperSettings images = this.GetOrLoadPage();
            intPageSize = new Size(images.GetPixelWidth(), images.GetPixelHeight());
            images.Dispose();
        }

        this.Width = intPageSize.Width;
        this.Height = intPageSize.Height;
    }

    /// <summary>
    /// Converts to raster image.
    /// </summary>
    /// <returns>The raster image.</returns>
    private RasterImage CreateCacheImage(int width, int height)
    {
        ImageOptionsBase createOptions = ImageOptionsRegistry.CreateOptionsFor(new[]{FileFormat.Png});
        createOptions.Source = new StreamSource(new MemoryStream(0));
        createOptions.IgnoreAfterCreate = true;
        // A cached image of exactly the requested size is returned as is. Any other cached image
        // is disposed and replaced, and the new one becomes Image.
        RasterImage cacheImage = this.Image;
        if (cacheImage != null)
        {
            if (cacheImage.Size == new Size(width, height))
            {
                return cacheImage;
            }
        }
        
        // an image size is not permitted, reallocating
        cacheImage?.Dispose();
        cacheImage = (RasterImage) SelneNo.Image.Create(createOptions, width, height);
        // Both calls read from the SvgImage, so SetSvgImage must have received a non-null image
        // before rasterizing.
        cacheImage.__n2b78658c7cac2abb00703677(this.GetSvgImage().cweu());
        cacheImage.__ne4afd754acae2b44bbbc0fdd(this.GetSvgImage().Usage);
        Image = cacheImage;

        return cacheImage;
    }
}
