/*
 * Holds an ordered list of TiffImage pages as one multi-page raster image, with one active page
 * that the pixel loader, options, resolution and EXIF members act on. Adding, inserting or
 * replacing calls anxy(this) on a page and removing calls anxy(null), and a page whose Container
 * is another object is rejected. Saving creates a writer for the stored byte order and writes a
 * header followed by every page in order; disposal disposes all pages.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class TiffMultiPageImage : CachedRasterImage2
{
    /// <summary>
    /// May be null after construction from an empty array or after disposal.
    /// </summary>
    private TiffImage activePage;
    private readonly List<TiffImage> pages = new List<TiffImage>();
    /// <summary>
    /// Used when saving; the constructors replace this default with the first page's byte order
    /// when a page exists.
    /// </summary>
    private TiffByteOrder byteOrder = TiffByteOrder.LittleEndian;
    /// <summary>
    /// Forwards the base class's pixel requests to whichever page is active at call time.
    /// IsRawDataAvailable, RawDataSettings and LoadRawData read activePage directly, while
    /// LoadPartialArgb32Pixels goes through RequireActivePage.
    /// </summary>
    private sealed class TiffPixelLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
    {
        private readonly TiffMultiPageImage owner;
        public TiffPixelLoader(TiffMultiPageImage owner)
        {
            this.owner = owner;
        }
        public bool IsRawDataAvailable
        {
            get {
                return this.owner.activePage.IsRawDataAvailable;
            }
        }

        public RawDataSettings RawDataSettings
        {
            get {
                return this.owner.activePage.RawDataSettings;
            }
        }

        public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader)
        {
            this.owner.VerifyNotDisposed();
            this.owner.RequireActivePage().LoadPartialArgb32Pixels(rectangle, partialPixelLoader);
        }

        public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
        {
            this.owner.VerifyNotDisposed();
            this.owner.activePage.LoadRawData(rectangle, rawDataSettings, rawDataLoader);
        }
    }

    public TiffMultiPageImage(TiffImage page)
    {
        if (page == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109698766));
        }
        // The page is added before SetActivePage, which throws unless the page's Container is null
        // or this instance.
        this.AddPage(page);
        this.byteOrder = page.GetOptions().ByteOrder;
        this.SetActivePage(page);
        base.DataLoader = new TiffPixelLoader(this);
        base.UseRawData = false;
    }

    public TiffMultiPageImage(TiffImage[] pages)
    {
        if (pages == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109698805));
        }
        // An empty array leaves no active page and the little-endian default, so members calling
        // RequireActivePage throw until a page is added and made active.
        if (pages.Length > 0)
        {
            this.AddRange(pages);
            this.SetActivePage(pages[0]);
            this.byteOrder = this.RequireActivePage().GetOptions().ByteOrder;
        }
        base.DataLoader = new TiffPixelLoader(this);
        base.UseRawData = false;
    }

    public override Aspose.PSD.FileFormat FileFormat
    {
        get {
            return Aspose.PSD.FileFormat.Tiff;
        }
    }

    public override bool PremultiplyComponents {
        get {
            // Both accessors act on the active page's options, so switching pages changes what
            // this reports.
            return this.RequireActivePage().GetOptions().PremultiplyComponents;
        }
        set {
            this.RequireActivePage().GetOptions().PremultiplyComponents = value;
            this.RequireActivePage().ApplyLoaderOptions();
        }
    }

    public TiffByteOrder GetByteOrder()
    {
        VerifyNotDisposed();
        return this.byteOrder;
    }

    public void SetByteOrder(TiffByteOrder value)
    {
        VerifyNotDisposed();
        this.byteOrder = value;
        this.NotifyChanged(true);
    }

    public override double HorizontalResolution
    {
        get {
            // A missing X resolution on the active page falls back to the base value.
            if (this.RequireActivePage().GetOptions().Xresolution == null) {
                return base.HorizontalResolution;
            }
            return this.RequireActivePage().GetOptions().Xresolution.Value;
        }
        set {
            // The vertical value is kept, from the active page or from the base if the page has
            // none, because SetResolution writes both.
            if (this.RequireActivePage().GetOptions().Yresolution == null) {
                this.SetResolution(value, base.VerticalResolution);
            } else {
                this.SetResolution(value, this.RequireActivePage().GetOptions().Yresolution.Value);
            }
            this.NotifyChanged(true);
        }
    }

    public override double VerticalResolution
    {
        get {
            if (this.RequireActivePage().GetOptions().Yresolution == null) {
                return base.VerticalResolution;
            }
            return this.RequireActivePage().GetOptions().Yresolution.Value;
        }
        set {
            if (this.RequireActivePage().GetOptions().Xresolution == null) {
                this.SetResolution(base.HorizontalResolution, value);
            } else {
                this.SetResolution(this.RequireActivePage().GetOptions().Xresolution.Value, value);
            }
            this.NotifyChanged(true);
        }
    }

    /// <summary>
    /// Throws if disposed or if no page is active.
    /// </summary>
    public TiffImage RequireActivePage()
    {
        VerifyNotDisposed();
        if (this.activePage == null) {
            throw new TiffImageException(StringTable.DecodeString(2109698784));
        }
        return this.activePage;
    }

    public void SetActivePage(TiffImage page)
    {
        VerifyNotDisposed();
        // null clears the active page; a page must belong to this container, though it is not
        // checked to be in the list.
        if ((page != null) && (page.Container != this)) {
            throw new TiffImageException(StringTable.DecodeString(2109698569));
        }
        this.activePage = page;
    }

    public TiffImage[] GetPageList()
    {
        VerifyNotDisposed();
        // Returns a copy, so changing the array leaves the page list as it was; PagesCount and
        // Pages build a new copy on each call.
        TiffImage[] destinationArray = new TiffImage[this.pages.Count];
        this.pages.CopyTo(destinationArray, 0);
        return destinationArray;
    }

    public Aspose.PSD.Exif.ExifData GetExifData()
    {
        // Reads activePage directly rather than through RequireActivePage.
        return this.activePage.GetExifData();
    }

    public void SetExifData(Aspose.PSD.Exif.ExifData exifData)
    {
        this.activePage.SetExifData(exifData);
    }

    public override int PagesCount {
        get {
            return this.GetPageList().Length;
        }
    }

    public override Aspose.PSD.Image[] Pages {
        get {
            return this.GetPageList();
        }
    }

    public override Aspose.PSD.Image ActiveImage {
        get {
            return this.RequireActivePage();
        }
    }

    /// <summary>
    /// Returns the base value, not one read from the active page.
    /// </summary>
    public override bool HasAlpha
    {
        get {
            return base.HasAlpha;
        }
    }

    public void FinalizePages()
    {
        TiffImage[] pageArray = this.GetPageList();
        foreach (TiffImage page in pageArray)
        {
            page.SyncResolutionWithPixels();
        }
    }

    public override void SetResolution(double dpiX, double dpiY)
    {
        // Convert.ToUInt32 rounds to the nearest whole number, ties to even, so 72.5 dpi is stored
        // as 72 and 73.5 as 74; negative values throw OverflowException. Only the active page
        // changes.
        this.RequireActivePage().GetOptions().Xresolution = new TiffRational(Convert.ToUInt32(dpiX));
        this.RequireActivePage().GetOptions().Yresolution = new TiffRational(Convert.ToUInt32(dpiY));
    }

    public override void NormalizeAngle(bool resizeProportionally, Color backgroundColor)
    {
        // Takes the lock on alyc, calls avew, normalizes every page and calls alyi in a finally
        // block even if a page throws; lockTaken ensures the monitor is exited only if it was
        // entered.
        bool lockTaken = false;
        object syncRoot = null;
        try
        {
            syncRoot = this.alyc;
            System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
            try
            {
                this.avew();
                foreach (TiffImage page in GetPageList())
                {
                    page.NormalizeAngle(resizeProportionally, backgroundColor);
                }
            }
            finally
            {
                this.alyi();
            }
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
    }

    public void AddPage(TiffImage page)
    {
        VerifyNotDisposed();
        // A page already held by this container passes the check and is appended again.
        if (!((page.Container == null) || (page.Container == this))) {
            throw new TiffImageException(StringTable.DecodeString(2109698674));
        }
        page.anxy(this);
        this.pages.Add(page);
    }

    /// <summary>
    /// Appends a copy of each non-null page of source, leaving source's list unchanged.
    /// </summary>
    public void AddPagesFrom(TiffMultiPageImage source)
    {
        for (int count = source.pages.Count, j = 0; j < count; j++)
        {
            TiffImage page = source.pages[j];
            if (page != null)
            {
                TiffImage copy = TiffImage.CreateCopy(page);
                AddPage(copy);
            }
        }
    }

    public void AddRange(TiffImage[] pages)
    {
        VerifyNotDisposed();
        if (pages == null) {
            throw new TiffImageException(StringTable.DecodeString(2109698449));
        }
        // Every entry is checked before any is linked, so one bad entry throws with the list
        // unchanged.
        for (int j = 0; j < pages.Length; j++)
        {
            if (pages[j] == null) {
                throw new TiffImageException(StringTable.DecodeString(2109698480));
            }
            if ((pages[j].Container != this) && (pages[j].Container != null)) {
                throw new TiffImageException(StringTable.DecodeString(2109698674));
            }
        }
        foreach (TiffImage page in pages)
        {
            page.anxy(this);
        }
        this.pages.AddRange(pages);
    }

    public void InsertPage(int index, TiffImage page)
    {
        VerifyNotDisposed();
        if (page == null) {
            throw new TiffImageException(StringTable.DecodeString(2109698526));
        }
        if ((page.Container != this) && (page.Container != null)) {
            throw new TiffImageException(StringTable.DecodeString(2109698674));
        }
        // The index must name an existing slot, so index equal to Count is rejected and an empty
        // list accepts no index.
        if ((this.pages.Count <= index) || (index < 0)) {
            throw new TiffImageException(StringTable.DecodeString(2109698546));
        }
        this.pages.Insert(index, page);
        page.anxy(this);
    }

    public TiffImage ReplacePage(int index, TiffImage page)
    {
        VerifyNotDisposed();
        if (page == null) {
            throw new TiffImageException(StringTable.DecodeString(2109698526));
        }
        if ((page.Container != this) && (page.Container != null)) {
            throw new TiffImageException(StringTable.DecodeString(2109698674));
        }
        if ((this.pages.Count <= index) || (index < 0)) {
            throw new TiffImageException(StringTable.DecodeString(2109698327));
        }
        page.anxy(this);
        // The new page takes the old one's slot; if the old page was active, the first page
        // becomes active, which is the new page when index is 0. The old page is unlinked and
        // returned, not disposed.
        TiffImage oldPage = this.pages[index];
        this.pages.RemoveAt(index);
        this.pages.Insert(index, page);
        if (this.RequireActivePage() == oldPage)
        {
            this.SetActivePage(this.pages[0]);
        }
        oldPage.anxy(null);
        return oldPage;
    }

    public TiffImage RemovePageAt(int index)
    {
        VerifyNotDisposed();
        TiffImage page;
        if ((index >= 0) && (index < this.pages.Count))
        {
            page = this.pages[index];
            // The active page can never be removed, nor the only page; both checks throw before
            // anything changes.
            if (this.RequireActivePage() == page) {
                throw new TiffImageException(StringTable.DecodeString(2109698315));
            }
            if (this.pages.Count > 1) {
                this.pages.RemoveAt(index);
            } else {
                throw new TiffImageException(StringTable.DecodeString(2109698348));
            }
            page.anxy(null);
        }
        else {
            throw new TiffImageException(StringTable.DecodeString(2109698327));
        }
        return page;
    }

    public void RemovePage(TiffImage page)
    {
        VerifyNotDisposed();
        if (page == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109698418));
        }
        // Only a page whose Container is this instance is accepted; List.Remove takes out its
        // first occurrence.
        if (page.Container != this) {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109698425), StringTable.DecodeString(2109698404));
        }
        if (this.RequireActivePage() == page) {
            throw new TiffImageException(StringTable.DecodeString(2109698315));
        }
        if (this.pages.Count > 1)
        {
            this.pages.Remove(page);
            page.anxy(null);
        }
        else {
            throw new TiffImageException(StringTable.DecodeString(2109698348));
        }
    }

    public void ResizePages(int newWidth, int newHeight, ResizeType resizeType)
    {
        // Scale factors come from the container's own size and apply to each page with rounding:
        // shrinking 200 to 100 wide turns a 75-pixel page into (int)(37.5 + 0.5) = 38.
        double scaleX = ((double)newWidth) / ((double)this.Width);
        double scaleY = ((double)newHeight) / ((double)this.Height);
        foreach (TiffImage page in pages)
        {
            int pageWidth = (int)((scaleX * page.Width) + 0.5);
            int pageHeight = (int)((scaleY * page.Height) + 0.5);
            page.Resize(pageWidth, pageHeight, resizeType);
        }
    }

    /// <summary>
    /// This override and the ones through Resize with ImageResizeSettings only call the base
    /// implementation.
    /// </summary>
    public override void Rotate(float angle, bool resizeProportionally, Color backgroundColor)
    {
        base.Rotate(angle, resizeProportionally, backgroundColor);
    }

    public override void Resize(int newWidth, int newHeight, ResizeType resizeType)
    {
        base.Resize(newWidth, newHeight, resizeType);
    }

    public override void ResizeWidthProportionally(int newWidth, ResizeType resizeType)
    {
        base.ResizeWidthProportionally(newWidth, resizeType);
    }

    public override void ResizeHeightProportionally(int newHeight, ResizeType resizeType)
    {
        base.ResizeHeightProportionally(newHeight, resizeType);
    }

    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        base.RotateFlip(rotateFlipType);
    }

    public override void Dither(DitheringMethod ditheringMethod, int bitsCount, IColorPalette customPalette)
    {
        base.Dither(ditheringMethod, bitsCount, customPalette);
    }

    public override void Crop(Rectangle rectangle)
    {
        base.Crop(rectangle);
    }

    public override void Crop(int leftShift, int rightShift, int topShift, int bottomShift)
    {
        base.Crop(leftShift, rightShift, topShift, bottomShift);
    }

    public override void BinarizeFixed(byte threshold)
    {
        base.BinarizeFixed(threshold);
    }

    public override void BinarizeOtsu()
    {
        base.BinarizeOtsu();
    }

    public override void BinarizeBradley(double brightnessDifference, int windowSize)
    {
        base.BinarizeBradley(brightnessDifference, windowSize);
    }

    public override void Grayscale()
    {
        base.Grayscale();
    }

    public override void AdjustGamma(float gamma)
    {
        base.AdjustGamma(gamma);
    }

    public override void AdjustGamma(float gammaRed, float gammaGreen, float gammaBlue)
    {
        base.AdjustGamma(gammaRed, gammaGreen, gammaBlue);
    }

    public override void AdjustBrightness(int brightness)
    {
        base.AdjustBrightness(brightness);
    }

    public override void AdjustContrast(float contrast)
    {
        base.AdjustContrast(contrast);
    }

    public override void Filter(Rectangle rectangle, Aspose.PSD.ImageFilters.FilterOptions.FilterOptionsBase options)
    {
        base.Filter(rectangle, options);
    }

    public override void Resize(int newWidth, int newHeight, ImageResizeSettings settings)
    {
        base.Resize(newWidth, newHeight, settings);
    }

    protected override void SaveData(Stream stream)
    {
        VerifyNotDisposed();
        // Metadata is updated before writing, and the wrapper is disposed in finally even if
        // writing fails.
        this.UpdateMetadata();
        StreamContainer container = new StreamContainer(stream);
        try
        {
            // The stored byte order is passed to znk when the writer is created.
            TiffStreamWriter writer = TiffReaderFactory.znk(container, byteOrder);
            WritePages(writer);
        }
        finally
        {
            container.Dispose();
        }
    }

    protected override void ReleaseManagedResources()
    {
        // Each page is disposed before the list is cleared and the active page dropped, then base
        // cleanup runs.
        VerifyNotDisposed();
        foreach (TiffImage page in pages)
        {
            page.Dispose();
        }

        this.pages.Clear();
        this.activePage = null;
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Left empty, so dimension changes are not pushed to the pages here.
    /// </summary>
    protected override void UpdateDimensions(int newWidth, int newHeight)
    {
    }

    /// <summary>
    /// Called with true by SetByteOrder and both resolution setters after they change state.
    /// </summary>
    internal override void NotifyChanged(object parameter)
    {
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", new object[] { this, parameter });
    }

    /// <summary>
    /// Writes the TIFF header from position 0, then each page in list order between InvokeWrapped
    /// and DisposeWrapped, passing true for the last page only; an empty list writes the header
    /// alone.
    /// </summary>
    private void WritePages(TiffStreamWriter writer)
    {
        VerifyNotDisposed();
        writer.Position = 0L;
        TiffIfd.WriteHeader(writer);
        int j = 0;
        while(j < pages.Count)
        {
            TiffImage page = pages[j];
            this.InvokeWrapped(j, page);
            TiffImage.WriteTiff(page, writer, j == (this.pages.Count - 1), page.GetOptions(), page.GetExifData(), page.XmpData, page.Bounds);
            this.DisposeWrapped(j, page);
            j++;
        }
    }
}
