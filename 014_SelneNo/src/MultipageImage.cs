using System;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Pages are either supplied up front or produced one index at a time through the BeforePageExport
/// and AfterPageExport callbacks in m_options.
/// </summary>
internal sealed class MultipageImage : Image, IMultipageImage, IImageCache
{
    #region Fields

    /// <summary>
    /// The auto dispose pages
    /// </summary>
    private readonly bool m_autoDisposePages;

    /// <summary>
    /// The options
    /// </summary>
    private readonly MultipageCreateOptions m_options;

    /// <summary>
    /// The image paths
    /// </summary>
    private readonly string[] m_imagePaths;

    /// <summary>
    /// The pages
    /// </summary>
    private Image[] m_pages;

    /// <summary>
    /// The page exporting action
    /// </summary>
    private PageExportingAction m_pageExportingAction;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MultipageImage"/> class.
    /// </summary>
    /// <param name="pages">The pages.</param>
    /// <param name="autoDisposePages">if set to <c>true</c> [auto dispose pages].</param>
    /// <param name="context">The context.</param>
    public MultipageImage(Image[] pages, bool autoDisposePages, EqualityStub context)
    {
        // Each page is reassigned to this owner and given the context. A null array or a null page
        // throws during the loop.
        this.m_pages = pages;
        this.Inital(context);

        this.m_autoDisposePages = autoDisposePages;

        foreach (var page in pages)
        {
            page.OwnerChanged(this);
            page.Inital(context);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MultipageImage"/> class.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <exception cref="System.NullReferenceException"></exception>
    public MultipageImage(MultipageCreateOptions options)
    {
        if (options == null)
        {
            // Null options throw NullReferenceException rather than ArgumentNullException.
            throw new NullReferenceException(StringDecoder.DecodeString(312913955));
        }

        this.m_options = options;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MultipageImage"/> class.
    /// </summary>
    /// <param name="imagePaths">The image paths.</param>
    /// <param name="throwExceptionOnImageLoadFails">if set to <c>true</c> [throw exception on image load fails].</param>
    /// <exception cref="System.NullReferenceException">
    /// </exception>
    public MultipageImage(string[] imagePaths, bool throwExceptionOnImageLoadFails)
    {
        if (imagePaths == null)
        {
            throw new NullReferenceException(StringDecoder.DecodeString(312914899));
        }

        this.m_imagePaths = imagePaths;
        this.m_options = new MultipageCreateOptions();
        this.m_options.PageCount = imagePaths.Length;
        // A page already held in m_pages is returned first; otherwise the page is loaded from its
        // path. When a load fails and throwing is off, image stays null.
        this.m_options.BeforePageExport = (int pageIndex, ref Image image) =>
        {
            try
            {
                image = null;
                if (this.m_pages != null)
                {
                    image = this.m_pages[pageIndex];
                }

                if (image == null)
                {
                    image = Image.Load(this.m_imagePaths[pageIndex]);
                }
            }
            catch
            {
                if (throwExceptionOnImageLoadFails)
                {
                    throw;
                }
            }
        };

        // Disposes a page only while m_pages is null, that is, a page loaded just for one export.
        // Once the pages are held in m_pages, they are kept.
        this.m_options.AfterPageExport = (int index, Image image) =>
        {
            if (this.m_pages == null && image != null)
            {
                image.Dispose();
            }
        };
    }

    #endregion

    #region Properties
    /// <inheritdoc />
    public override bool IsCached
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    /// <inheritdoc />
    public override int BitsPerPixel
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    /// <inheritdoc />
    public override int Width
    {
        get { return 0; }
    }

    /// <inheritdoc />
    public override int Height
    {
        get { return 0; }
    }

    /// <summary>
    /// Gets the page count.
    /// </summary>
    public int PageCount
    {
        get
        {
            // Before the pages are materialized, the count comes from the options.
            if (this.m_pages == null)
            {
                return this.m_options.PageCount;
            }

            return this.m_pages.Length;
        }
    }

    /// <summary>
    /// Gets the pages.
    /// </summary>
    public Image[] Pages
    {
        get
        {
            if (this.m_pages == null)
            {
                int pageCount = this.PageCount;
                // The array is assigned before it is filled. GetImage therefore sees null entries
                // and calls BeforePageExport, which finds m_pages set, reads null and loads from
                // the path. Pages loaded this way are then kept, not disposed.
                this.m_pages = new Image[pageCount];

                for (int i = 0; i < pageCount; i++)
                {
                    this.m_pages[i] = this.GetImage(i);
                }
            }

            return this.m_pages;
        }
    }

    /// <summary>
    /// Gets the default page.
    /// </summary>
    public Image DefaultPage
    {
        get
        {
            // Does not materialize the pages. Returns null until Pages is read or pages were
            // passed to the constructor.
            if (this.m_pages == null || this.m_pages.Length == 0)
            {
                return null;
            }

            return this.m_pages[0];
        }
    }

    /// <summary>
    /// Gets or sets the page exporting action.
    /// </summary>
    public PageExportingAction PageExportingAction
    {
        get
        {
            return m_pageExportingAction;
        }
        set
        {
            m_pageExportingAction = value;
        }
    }

    #endregion

    #region Methods
    /// <inheritdoc />
    public override void CacheData()
    {
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public override void Resize(int width, int height, ResizeType resizeType)
    {
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public override void Resize(int width, int height, ImageResizeSettings settings)
    {
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public override void SetPalette(IColorPalette colors, bool clearTransparency)
    {
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public override System.IO.Stream GetSerializedStream(ImageOptionsBase newOptions, Rectangle roi, out int progressEventsCount)
    {
        var pages = new TaggedNode();

        // Reads the pages through Pages, materializing them when they are not yet held.
        foreach (var page in this.Pages)
        {
            PaperSettings img = page.SerializeForExport(newOptions, RasterMode.Serialization, roi);
            pages.AddChild(img);
        }

        var serializer = new ImageSerializer2();
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        serializer.Save(stream, pages);
        progressEventsCount = -1;
        return stream;
    }

    /// <summary>
    /// Gets the image of the given page.
    /// </summary>
    /// <param name="pageIndex">Index of the page.</param>
    /// <returns>The image in given page.</returns>
    public Image GetImage(int pageIndex)
    {
        // A held page wins. Otherwise the page comes from BeforePageExport, and the result is null
        // when there are neither options nor a callback.
        if (this.m_pages != null && this.m_pages[pageIndex] != null)
        {
            return this.m_pages[pageIndex];
        }

        if (m_options != null)
        {
            Image img = null;
            if (this.m_options.BeforePageExport != null)
            {
                this.m_options.BeforePageExport(pageIndex, ref img);
            }

            return img;
        }

        return null;
    }

    /// <summary>
    /// Passes the exported page to the after export action.
    /// </summary>
    /// <param name="page">The page.</param>
    /// <param name="pageIndex">Index of the page.</param>
    public void SetImage(Image page, int pageIndex)
    {
        // Only forwards the page; it is not stored in m_pages.
        if (this.m_options != null && this.m_options.AfterPageExport != null)
        {
            this.m_options.AfterPageExport(pageIndex, page);
        }
    }

    internal override PaperSettings Serialize(ImageOptionsBase newOptions, RasterMode advance, Rectangle area)
    {
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    protected override void SaveData(Stream stream)
    {
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    protected override void ReleaseManagedResources()
    {
        base.ReleaseManagedResources();

        if (this.m_pages != null)
        {
            var images = this.m_pages;
            // Read before m_pages is cleared, because afterwards PageCount would fall back to
            // m_options.PageCount.
            var count = this.PageCount;

            // Cleared before the callbacks run, so AfterPageExport sees m_pages as null and
            // disposes each page it receives.
            this.m_pages = null;

            for (var pageIndex = 0; pageIndex < count; pageIndex++)
            {
                var page = images[pageIndex];

                // Null and already-disposed pages are skipped. With options present, the callback
                // decides a page's fate, or the page is disposed when there is no callback.
                // Without options, autoDisposePages chooses between disposing the page and
                // detaching its owner.
                if (page != null && !page.Disposed)
                {
                    if (this.m_options != null)
                    {
                        if (this.m_options.AfterPageExport != null)
                        {
                            this.m_options.AfterPageExport(pageIndex, page);
                        }
                        else
                        {
                            page.Dispose();
                        }

                        continue;
                    }

                    if (this.m_autoDisposePages)
                    {
                        page.Dispose();
                        continue;
                    }

                    page.OwnerChanged(null);
                }
            }
        }
    }

    #endregion
}
