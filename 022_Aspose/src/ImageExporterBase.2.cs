/// <summary>
/// Base class for PSD image exporters
/// </summary>
internal abstract partial class ImageExporterBase : Aspose.PSD.IImageExporter {
    private Aspose.PSD.Image sourceImage;
    private Aspose.PSD.Rectangle sourceBounds;
    /// <summary>
    /// Gets a value indicating whether this instance can export specified <see cref="Aspose.PSD.Image"/> object.
    /// </summary>
    /// <param name="image">The <see cref="Aspose.PSD.Image"/> object to check.</param>
    /// <param name="options">The <see cref="Aspose.PSD.ImageOptionsBase"/> object.</param>
    /// <returns>
    /// <c>true</c> if specified exporter can export the specified <see cref="Aspose.PSD.Image"/> object; otherwise, <c>false</c>.
    /// </returns>
    protected abstract bool CanExport(Aspose.PSD.Image image, Aspose.PSD.ImageOptionsBase options);
    /// <summary>
    /// Gets a value indicating whether <see cref="Aspose.PSD.IImageExporter"/> is exiting (must stop processing).
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is exiting; otherwise, <c>false</c>.
    /// </value>
    protected abstract bool IsCancelled();
    /// <summary>
    /// Exports a non multi-page image to the specified <see cref="System.IO.Stream"/> using the specific <see cref="Aspose.PSD.ImageOptionsBase"/>.
    /// </summary>
    /// <param name="image">The <see cref="Aspose.PSD.Image"/> object.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The <see cref="Aspose.PSD.ImageOptionsBase"/> .</param>
    /// <param name="exportArea">The export bounds.</param>
    protected abstract void ExportImage(Aspose.PSD.Image image, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options, Aspose.PSD.Rectangle exportArea);
    /// <summary>
    /// Exports an image to specified <see cref="System.IO.Stream"/> using the specific <see cref="Aspose.PSD.ImageOptionsBase"/>.
    /// </summary>
    /// <param name="pageInfo">The <see cref="ExportState"/>.</param>
    /// <param name="image">The <see cref="Aspose.PSD.Image"/> object.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The <see cref="Aspose.PSD.ImageOptionsBase"/> .</param>
    /// <param name="pageBounds">The source page bounds.</param>
    /// <param name="sourceRectangle">The source image bounds.</param>
    protected abstract void ExportPage(ExportState pageInfo, Aspose.PSD.Image image, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options, Aspose.PSD.Rectangle pageBounds, Aspose.PSD.Rectangle sourceRectangle);
    protected ImageExporterBase() {
    }
    /// <summary>
    /// Gets a value indicating whether export to stream will be called once.
    /// </summary>
    protected virtual bool SupportsMultiPage() {
        return true;
    }
    /// <summary>
    /// The previously loaded image.
    /// </summary>
    protected Aspose.PSD.Image GetSourceImage() {
        return sourceImage;
    }
    private void SetSourceImage(Aspose.PSD.Image value) {
        sourceImage = value;
    }
    /// <summary>
    /// The previous export area value.
    /// </summary>
    protected Aspose.PSD.Rectangle GetSourceBounds() {
        return sourceBounds;
    }
    private void SetSourceBounds(Aspose.PSD.Rectangle value) {
        sourceBounds = value;
    }
    /// <summary>
    /// Exports the specified <see cref="Aspose.PSD.Image"/> to specified <see cref="System.IO.Stream"/>.
    /// </summary>
    /// <param name="image"><see cref="Aspose.PSD.Image"/> to export.</param>
    /// <param name="stream">Target <see cref="System.IO.Stream"/>.</param>
    /// <param name="options">Exporter options.</param>
    public void Export(Aspose.PSD.Image image, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options) {
        Export(image, stream, options, Aspose.PSD.Rectangle.Empty);
    }
    /// <summary>
    /// Exports the specified <see cref="Aspose.PSD.Image"/> to specified <see cref="System.IO.Stream"/>.
    /// </summary>
    /// <param name="image"><see cref="Aspose.PSD.Image"/> to export.</param>
    /// <param name="stream">Target <see cref="System.IO.Stream"/>.</param>
    /// <param name="options">Exporter options.</param>
    /// <param name="exportArea">Specific export area.</param>
    public void Export(Aspose.PSD.Image image, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options, Aspose.PSD.Rectangle exportArea) {
        Aspose.PSD.Rectangle size;
        ExportState pageInfo;
        using (ReentrantLock exportLock = ExportScopeFactory.Create()) {
            if (image == null) {
                throw new System.ArgumentNullException(StringTable.DecodeString(2109630006));
            }
            if (stream == null) {
                throw new System.ArgumentNullException(StringTable.DecodeString(2109630013));
            }
            if (options == null) {
                throw new System.ArgumentNullException(StringTable.DecodeString(2109629992));
            }
            if (!(image is Aspose.PSD.RasterImage) && !(image is Aspose.PSD.VectorImage)) {
                throw new System.ArgumentException(StringTable.DecodeString(2109630039));
            }
            size = exportArea;
            SetSourceImage(image);
            SetSourceBounds(image.Bounds);
            if (size.IsEmpty) {
                size = image.Bounds;
            }
            if (image is Aspose.PSD.VectorImage) {
                size = image.Bounds;
            }
            if (image is Aspose.PSD.VectorImage && options.VectorRasterizationOptions != null) {
                if (options.VectorRasterizationOptions.PageSize.IsEmpty == false) {
                    size = new Aspose.PSD.Rectangle(size.Left, size.Top, (int)System.Math.Round((double)((options.VectorRasterizationOptions.PageSize.Width + options.VectorRasterizationOptions.BorderX * 2))), (int)System.Math.Round((double)((options.VectorRasterizationOptions.PageSize.Height + options.VectorRasterizationOptions.BorderY * 2))));
                }
            }
            if (options.MultiPageOptions != null) {
                if (options.MultiPageOptions.ExportArea.IsEmpty == false) {
                    size = options.MultiPageOptions.ExportArea;
                }
            }
            if (CanExport(image, options)) {
                PrepareExport(image, stream, options, ExportState.Empty(), size, true);
                try {
                    ExportImage(image, stream, options, size);
                } finally {
                    FinishExport(true, ExportState.Empty());
                }
            } else {
                if (image is IImageListener) {
                    var multiPageImage = (IImageListener)image;
                    if (multiPageImage.GetPages() != null && !SupportsMultiPage()) {
                        throw new System.NotSupportedException(string.Format(StringTable.DecodeString(2109630058), SupportsMultiPage()));
                    }
                    var nPageInfo = new ExportState();
                    nPageInfo.SetPageCount(multiPageImage.GetPageCount());
                    pageInfo = nPageInfo;
                    if (options.MultiPageOptions != null) {
                        if ((options.MultiPageOptions.Mode == Aspose.PSD.ImageOptions.MultiPageMode.Pages || options.MultiPageOptions.Mode == Aspose.PSD.ImageOptions.MultiPageMode.Range)) {
                            pageInfo.SetExportPageCount(options.MultiPageOptions.Pages.Length);
                        } else {
                            pageInfo.SetExportPageCount(pageInfo.GetPageCount());
                        }
                    } else {
                        pageInfo.SetExportPageCount(pageInfo.GetPageCount());
                    }
                    PrepareExport(image, stream, options, pageInfo, size, false);
                    try {
                        ExportPages(pageInfo, multiPageImage, stream, options, size, exportArea);
                    } finally {
                        FinishExport(false, pageInfo);
                    }
                } else {
                    PrepareExport(image, stream, options, ExportState.Empty(), size, false);
                    try {
                        ExportPage(ExportState.Empty(), image, stream, options, size, exportArea);
                    } finally {
                        FinishExport(false, ExportState.Empty());
                    }
                }
            }
        }
    }
    /// <summary>
    /// Called before export.
    /// </summary>
    /// <param name="image">The image to export.</param>
    /// <param name="stream">The target stream.</param>
    /// <param name="options">The export options.</param>
    /// <param name="pageInfo">The page info.</param>
    /// <param name="exportArea">The export bounds.</param>
    /// <param name="isOnePageExport">If set to <c>true</c> the image is exported at once.</param>
    protected virtual void PrepareExport(Aspose.PSD.Image image, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options, ExportState pageInfo, Aspose.PSD.Rectangle exportArea, bool isOnePageExport) {
    }
    /// <summary>
    /// Called after export to stream or after export of the pages.
    /// </summary>
    /// <param name="beforeExport">If set to <c>true</c> before export.</param>
    /// <param name="pageInfo">The page info.</param>
    protected virtual void FinishExport(bool beforeExport, ExportState pageInfo) {
    }
    private void ExportPages(ExportState pageInfo, IImageListener image, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options, Aspose.PSD.Rectangle pageBounds, Aspose.PSD.Rectangle sourceRectangle) {
        Aspose.PSD.ImageOptions.MultiPageOptions multipageOptions;
        int pageNumber;
        int actualPageNum;
        int i;
        ExportState info;
        using (VectorOptionsScope compatibilityOptionsWrapper = new VectorOptionsScope(options)) {
            multipageOptions = options.MultiPageOptions;
            if (multipageOptions != null) {
                if (multipageOptions.Mode == Aspose.PSD.ImageOptions.MultiPageMode.Pages || multipageOptions.Mode == Aspose.PSD.ImageOptions.MultiPageMode.Range) {
                    for (i = 0; i < multipageOptions.Pages.Length; i++) {
                        actualPageNum = multipageOptions.Pages[i];
                        if (actualPageNum < 0 || actualPageNum >= image.GetPageCount()) {
                            throw new System.ArgumentException(string.Format(StringTable.DecodeString(2109629724), actualPageNum, 0, image.GetPageCount()));
                        }
                        info = new ExportState();
                        info.SetPageCount(pageInfo.GetPageCount());
                        info.SetExportPageCount(pageInfo.GetExportPageCount());
                        info.SetPageIndex(actualPageNum);
                        info.SetExportIndex(i);
                        ExportPage(info, image.GetPages()[actualPageNum], stream, compatibilityOptionsWrapper.GetPageOptions(actualPageNum), pageBounds, sourceRectangle);
                        if (IsCancelled()) {
                            break;
                        }
                    }
                    return;
                }
            }
            if (image is IBoundedLoaderSource && (multipageOptions == null || multipageOptions.MergeLayers) || IsCancelled()) {
                ExportPage(ExportState.Empty(), (Aspose.PSD.Image)image, stream, options, pageBounds, sourceRectangle);
                return;
            }
            Aspose.PSD.Image[] pages = image.GetPages();
            for (pageNumber = 0; pageNumber < pages.Length; pageNumber++) {
                info = new ExportState();
                info.SetPageCount(pageInfo.GetPageCount());
                info.SetExportPageCount(pageInfo.GetExportPageCount());
                info.SetPageIndex(pageNumber);
                info.SetExportIndex(pageNumber);
                ExportPage(info, pages[pageNumber], stream, compatibilityOptionsWrapper.GetPageOptions(pageNumber), pageBounds, sourceRectangle);
            }
        }
    }
    /// <summary>
    /// Class help store a page index within a whole page count and within export context
    /// </summary>
    protected sealed partial class ExportState {
        private int pageCount;
        private int exportPageCount;
        private int pageIndex;
        private int exportIndex;
        #region Constructors

        public ExportState() {
        }

        #endregion
    }
    /// <summary>
    /// Guarantees old state restoration in case if some exception occurs
    /// </summary>
    private sealed partial class VectorOptionsScope : System.IDisposable {
        private readonly Aspose.PSD.ImageOptionsBase options;
        private readonly Aspose.PSD.ImageOptions.VectorRasterizationOptions vectorOptions;
        public VectorOptionsScope(Aspose.PSD.ImageOptionsBase options) {
            this.options = options;
            vectorOptions = options.VectorRasterizationOptions;
        }
        #region Implementation of IDisposable

        /// <inheritdoc />
        public void Dispose() {
            options.VectorRasterizationOptions = vectorOptions;
        }
        #endregion
    }
}
