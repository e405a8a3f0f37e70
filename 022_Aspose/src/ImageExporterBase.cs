/*
 * Checks export arguments, works out which rectangle to export, and sends the image down one of
 * three paths. If CanExportImage allows it, the whole image goes to ExportImage. A PagedImage goes
 * to ExportPagedImage with a filled PageState. Any other image goes to ExportPages with no page
 * state. Each path is wrapped in BeginExport and then EndExport in a finally block, so EndExport
 * runs even when export throws. The whole call runs inside an AccessGuard scope, and
 * VectorRasterizationScope puts back an options object's saved VectorRasterizationOptions when it
 * is disposed.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

internal abstract partial class ImageExporterBase : IImageExporter
{
    private Image image;

    private Rectangle areaToExport;

    public void Export(Image imageToExport, Stream stream, ImageOptionsBase exportOptions)
    {
        // Rectangle.Empty means no area was requested, so the main overload falls back to the
        // image bounds.
        Export(imageToExport, stream, exportOptions, Rectangle.Empty);
    }

    public void Export(Image imageToExport, Stream stream, ImageOptionsBase exportOptions, Rectangle areaToExport)
    {
        Rectangle rectangle;
        PageState pageState;
        // The scope is entered before argument checks and disposed in the outer finally, so it is
        // released on every exit, including argument exceptions.
        ExportScope exportScope = AccessGuard.Enter();
        try
        {
            if (imageToExport == null)
            {
                throw new ArgumentNullException(StringTable.GetString(1625576714));
            }
            if (stream == null)
            {
                throw new ArgumentNullException(StringTable.GetString(1625576709));
            }
            if (exportOptions == null)
            {
                throw new ArgumentNullException(StringTable.GetString(1625576944));
            }
            // Only raster and vector images are accepted; any other Image subtype is rejected
            // before any export state is set.
            if (!(imageToExport is RasterImage) && !(imageToExport is VectorImage))
            {
                throw new ArgumentException(StringTable.GetString(1625576939));
            }

            // Each later step overrides earlier ones: the requested area first, or the bounds if
            // it is empty; then vector images always take the bounds; then the vector page size;
            // and last a non-empty MultiPageOptions.ExportArea wins over everything.
            rectangle = areaToExport;
            SetImage(imageToExport);
            // SetArea receives the full image bounds, not the resolved rectangle.
            SetArea(imageToExport.Bounds);
            if (rectangle.IsEmpty)
            {
                rectangle = imageToExport.Bounds;
            }

            if (imageToExport is VectorImage)
            {
                rectangle = imageToExport.Bounds;
            }

            if (imageToExport is VectorImage && exportOptions.VectorRasterizationOptions != null)
            {
                if (!exportOptions.VectorRasterizationOptions.PageSize.IsEmpty)
                {
                    // Left and top are kept, and the size becomes the page size plus a border on
                    // each side, rounded with Math.Round. For example, PageSize 100.4 x 50 with
                    // BorderX 2 and BorderY 0.25 gives width round(104.4)=104 and height
                    // round(50.5)=50, since rounding goes to even.
                    rectangle = new Rectangle(rectangle.Left, rectangle.Top,
                        (int)Math.Round(exportOptions.VectorRasterizationOptions.PageSize.Width +
                            exportOptions.VectorRasterizationOptions.BorderX * 2), 
                        (int)Math.Round(exportOptions.VectorRasterizationOptions.PageSize.Height +
                            exportOptions.VectorRasterizationOptions.BorderY * 2));
                }
            }

            if (exportOptions.MultiPageOptions != null)
            {
                if (!exportOptions.MultiPageOptions.ExportArea.IsEmpty)
                {
                    rectangle = exportOptions.MultiPageOptions.ExportArea;
                }
            }

            if (CanExportImage(imageToExport, exportOptions))
            {
                // The final true marks the single-image path; the page-based paths below pass
                // false.
                BeginExport(imageToExport, stream, exportOptions, PageState.None(), rectangle, true);
                try
                {
                    ExportImage(imageToExport, stream, exportOptions, rectangle);
                    return;
                }
                finally
                {
                    EndExport(true, PageState.None());
                }
            }

            {
                if (imageToExport is PagedImage pagedImage)
                {
                    // An image that carries a PageExportingAction can only go to an exporter that
                    // supports it; otherwise this throws NotSupportedException.
                    if (pagedImage.PageExportingAction != null &&
                        !SupportsPageExportingAction())
                    {
                        throw new NotSupportedException(
                            string.Format(StringTable.GetString(1625576894),
                                SupportsPageExportingAction()));
                    }

                    pageState = new PageState();
                    pageState.SetPageCount(pagedImage.PageCount);
                    if (exportOptions.MultiPageOptions != null)
                    {
                        // In Pages or Range mode the count is the length of the Pages array; in
                        // any other mode it is every page. For example, a 10-page image in Range
                        // mode with three entries in Pages exports 3.
                        pageState.SetPagesToExport(
                            (exportOptions.MultiPageOptions.Mode == MultiPageMode.Pages ||
                             exportOptions.MultiPageOptions.Mode == MultiPageMode.Range)
                                ? exportOptions.MultiPageOptions.Pages.Length
                                : pageState.GetPageCount());
                    }
                    else
                    {
                        pageState.SetPagesToExport(pageState.GetPageCount());
                    }

                    BeginExport(imageToExport, stream, exportOptions, pageState, rectangle, false);
                    try
                    {
                        // Receives both the resolved rectangle and the caller's original area,
                        // which may be empty.
                        ExportPagedImage(pageState, pagedImage, stream, exportOptions,
                            rectangle, areaToExport);
                        return;
                    }
                    finally
                    {
                        EndExport(false, pageState);
                    }
                }

                BeginExport(imageToExport, stream, exportOptions, PageState.None(), rectangle, false);
                try
                {
                    // Images that are neither whole-exportable nor paged are still routed through
                    // ExportPages, using PageState.None().
                    ExportPages(PageState.None(), imageToExport, stream, exportOptions, rectangle,
                        areaToExport);
                    return;
                }
                finally
                {
                    EndExport(false, PageState.None());
                }
            }
        }
        finally
        {
            exportScope?.Dispose();
        }
    }

    /// <summary>
    /// Returning true selects the single ExportImage call and skips all page handling.
    /// </summary>
    protected abstract bool CanExportImage(Image source,
        ImageOptionsBase exportOptions);

    protected abstract bool SupportsMultiPage();

    protected abstract void ExportImage(Image image, Stream destinationStream,
        ImageOptionsBase exportOptions, Rectangle areaToExport);

    /// <summary>
    /// exportArea is the rectangle resolved above; requestedArea is the area exactly as the caller
    /// passed it.
    /// </summary>
    protected abstract void
        ExportPages(PageState pageState,
            Image sourceImage, Stream destinationStream, ImageOptionsBase exportOptions, Rectangle exportArea,
            Rectangle requestedArea);

    protected sealed partial class PageState
    {
        private int pageCount;

        private int pagesToExport;

        private int pageIndex;

        private int exportedPageIndex;
    }

    private sealed class VectorRasterizationScope : IDisposable
    {
        private readonly ImageOptionsBase options;

        /// <summary>
        /// Captured at construction so that Dispose can write the same value back to the options
        /// object.
        /// </summary>
        private readonly VectorRasterizationOptions savedRasterizationOptions;

        public VectorRasterizationScope(ImageOptionsBase x)
        {
            options = x;
            savedRasterizationOptions = x.VectorRasterizationOptions;
        }

        public void Dispose()
        {
            options.VectorRasterizationOptions = savedRasterizationOptions;
        }
    }
}
