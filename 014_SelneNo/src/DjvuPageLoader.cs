/*
 * Supplies ARGB pixels of a DjVu page region by region: each request builds a PartialLoadTask for
 * the page and subsample, then passes it with the rectangle to TileProcessor.Process. The page is
 * held only through a weak reference. For JSON, the opted-in SerializableDjvuPage property writes
 * the page out and rebuilds the reference when read back. Raw data loading is reported as
 * unavailable.
 */
using SelneNo;
using SelneNo.FileFormats.Djvu;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class DjvuPageLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    /// <summary>
    /// Weak, so this loader does not keep the page alive; Target is read from it on each load.
    /// </summary>
    private TypedWeakReference<DjvuPage> pageReference;
    [JsonProperty]
    private int hackedCounter;
    [JsonProperty]
    private int subsample = 1;

    [JsonConstructor]
    private protected DjvuPageLoader()
    {
    }

    public DjvuPageLoader(DjvuPage image, int subsample)
    {
        pageReference = new TypedWeakReference<DjvuPage>(image);
        this.subsample = subsample;
        InvokeBridge();
    }

    /// <summary>
    /// Returns null when no reference has been set, as with an instance built by the JSON
    /// constructor before this property is assigned.
    /// </summary>
    [JsonProperty]
    private DjvuPage SerializableDjvuPage
    {
        get
        {
            TypedWeakReference<DjvuPage> reference = pageReference;
            if (reference is null)
            {
                DjvuPage empty = default;
                return empty;
            }

            return reference.Target;
        }

        set
        {
            pageReference = new TypedWeakReference<DjvuPage>(value);
        }
    }

    public bool IsRawDataAvailable
    {
        get
        {
            return false;
        }
    }

    public void LoadPartialArgb32Pixels(Rectangle destRectangle, IPartialArgb32PixelLoader partialLoader)
    {
        DjvuPage page = pageReference.Target;
        // The subsample passed on is subsample plus hackedCounter; both fields are serialized.
        PartialLoadTask invalidator = new(page, subsample + hackedCounter,
                            destRectangle, partialLoader, destRectangle);
        TileProcessor.Process(destRectangle, invalidator, (IProgressSource2)page.ParentImage);

        Rectangle bounds = page.Bounds;
        // Only a request whose rectangle ends at the page's right and bottom edges runs the
        // follow-up calls, and only when page.cwen().cqlv() is true.
        if (bounds.Right == destRectangle.Right)
        {
            if (bounds.Bottom == destRectangle.Bottom)
            {
                if (page.cwen().cqlv())
                {
                    page.ctti();
                    page.cwen().cqmi();
                }
            }
        }
    }

    /// <summary>
    /// Called from the public constructor; passes this loader as the only argument to
    /// BridgeInvoker, together with an opened resource and a fixed string.
    /// </summary>
    private void InvokeBridge()
    {
        object[] args = new object[1];
        args[0] = this;

        var result = new BridgeInvoker()
            .dje_5ZM6V8TS1DVPZWGTJ3J6UTJB8E26XKW18398CDG301DXRNUZ18H21N93WXXCAWCA_ejd(
                Resources.OpenResource(),
                ";)U6g1,CV*",
                args);
    }

    [JsonObject(MemberSerialization.OptIn)]
    private sealed class PartialLoadTask : IRegionInvalidator
    {
        [JsonProperty]
        private IPartialArgb32PixelLoader partialLoader;
        [JsonProperty]
        private DjvuPage page;
        [JsonProperty]
        private int subsample;
        [JsonProperty]
        private Rectangle rectangle;
        [JsonProperty]
        private RasterImageBase map;

        /// <summary>
        /// Builds map in the constructor over the whole page, from (0, 0) to page.cttd()'s phn()
        /// and php(), at the given subsample rather than for destRectangle alone.
        /// </summary>
        public PartialLoadTask(DjvuPage page, int subsample, Rectangle destRectangle, IPartialArgb32PixelLoader partialLoader, Rectangle destShrinkedRectangle)
        {
            this.page = page;
            this.subsample = subsample;
            rectangle = destRectangle;
            this.partialLoader = partialLoader;

            map = page.cttm(new Bounds2(0, 0, page.cttd().phn(), page.cttd().php()), subsample, null);
        }
    }
}
