/*
 * Supplies ARGB32 pixels for one DjVu page through the raster loader interfaces and reports
 * raw-data loading as unsupported. The page is held in an ImageHolder. LoadPartialArgb32Pixels
 * wraps the requested rectangle and the target loader in a DjvuPartialLoader and passes it to
 * RectangleTiler.ProcessRegion, with the page's parent image as the progress source. After a
 * request whose rectangle ends at the page's bottom-right corner, and only if a check on the page
 * succeeds, two more calls are made on the page.
 */
using SelneNo;
using SelneNo.FileFormats.Djvu;
using System;

[ConfigurationAttribute(FormatKind.Binary)]
internal sealed class DjvuPageArgbLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    /// <summary>
    /// Page tolerates a null holder and returns null; the public constructor and the Page setter
    /// both replace it with a new holder.
    /// </summary>
    private ImageHolder<DjvuPage> _pageHolder;

    [SerializedAttribute]
    private int _pageNumberOffset;

    [SerializedAttribute]
    private int _pageNumber = 1;

    [DefaultConstructorAttribute]
    private protected DjvuPageArgbLoader()
    {
    }

    /// <summary>
    /// Stores the page and its number, then calls InitializeScript, so every instance built this
    /// way passes itself to the script engine.
    /// </summary>
    public DjvuPageArgbLoader(DjvuPage a, int b)
    {
        this._pageHolder = new ImageHolder<DjvuPage>(a);
        this._pageNumber = b;
        this.InitializeScript();
    }

    [SerializedAttribute]
    private DjvuPage Page
    {
        get
        {
            ImageHolder<DjvuPage> holder = this._pageHolder;
            DjvuPage result;
            if (holder == null)
            {
                result = null;
            }
            else
            {
                DjvuPage djvuPage = holder.apby();
                result = djvuPage;
            }
            return result;
        }
        set
        {
            this._pageHolder = new ImageHolder<DjvuPage>(value);
        }
    }

    public bool IsRawDataAvailable
    {
        get
        {
            return false;
        }
    }

    public RawDataSettings RawDataSettings
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The trailing calls need the request to end exactly at the page's edges: for a 100×80 page, a
    /// request of (0, 40, 100, 40) has Right 100 and Bottom 80 and qualifies, while (0, 0, 100, 40)
    /// does not.
    /// </summary>
    public void LoadPartialArgb32Pixels(Rectangle a, IPartialArgb32PixelLoader b)
    {
        DjvuPage djvuPage = this._pageHolder.apby();
        // The requested rectangle is passed twice, and the page number is _pageNumber +
        // _pageNumberOffset, for example 1 + 0 = 1 by default.
        IPixelSource source = new DjvuPageArgbLoader.DjvuPartialLoader(djvuPage, this._pageNumber + this._pageNumberOffset, a, b, a);
        RectangleTiler.ProcessRegion(a, source, (IProgressSource)djvuPage.ParentImage);
        Rectangle r = djvuPage.Bounds;
        if (r.Right == a.Right && r.Bottom == a.Bottom && djvuPage.dobu().bybj())
        {
            djvuPage.dled();
            djvuPage.dobu().bybx();
        }
    }

    public void LoadRawData(Rectangle a, RawDataSettings b, IPartialRawDataLoader c)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Runs a script resource on the shared engine with this loader as its sole argument.
    /// </summary>
    private void InitializeScript()
    {
        object[] args = new object[]
        {
            this
        };
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(1522917480), args);
    }

    [ConfigurationAttribute(FormatKind.Binary)]
    private sealed class DjvuPartialLoader : IPixelSource
    {
        [SerializedAttribute]
        private IPartialArgb32PixelLoader _loader;

        [SerializedAttribute]
        private DjvuPage _page;

        [SerializedAttribute]
        private int _pageNumber;

        [SerializedAttribute]
        private Rectangle _bounds;

        [SerializedAttribute]
        private PixelBufferBase _pixels;

        [DefaultConstructorAttribute]
        private protected DjvuPartialLoader()
        {
        }

        /// <summary>
        /// Gets the pixel buffer from the page once, here. It covers a box from the origin whose
        /// two dimensions are read from the page and is taken for the given page number, so later
        /// use of this loader shares that buffer.
        /// </summary>
        public DjvuPartialLoader(DjvuPage a, int b, Rectangle c, IPartialArgb32PixelLoader g, Rectangle l)
        {
            this._page = a;
            this._pageNumber = b;
            this._bounds = c;
            this._loader = g;
            this._pixels = this._page.dleh(new Bounds2(0, 0, this._page.dldy().cxlg(), this._page.dldy().cxli()), this._pageNumber, null);
        }
    }
}
