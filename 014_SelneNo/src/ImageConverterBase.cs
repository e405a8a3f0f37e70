/*
 * Base for TIFF conversion steps. It stores the TIFF options, a target rectangle and an initially
 * empty list of TiffDataType entries, and offers lifecycle hooks that do nothing by default.
 * Raster and options are checked for null before anything is stored; the raster is not kept and
 * only supplies bounds.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;

class ImageConverterBase
{
    private readonly TiffOptions options;
    private readonly Rectangle bounds;
    /// <summary>
    /// Starts empty; derived classes reach it through GetDataTypes.
    /// </summary>
    private readonly List<TiffDataType> exifData;

    protected ImageConverterBase(RasterImage raster, TiffOptions options, Rectangle bounds)
    {
        ExceptionHelper.RequireNotNull(raster, nameof(raster), null);
        ExceptionHelper.RequireNotNull(options, nameof(options), null);

        this.options = options;
        this.bounds = bounds;
        this.exifData = new List<TiffDataType>();
        
        // An empty rectangle means the whole image: it is replaced by raster.Bounds, so an empty
        // argument yields the raster's own bounds.
        if (GetBounds().IsEmpty) this.bounds = raster.Bounds;
    }

    public TiffOptions GetTiffOptions()
    {
        return this.options;
    }

    public Rectangle GetBounds()
    {
        return this.bounds;
    }

    protected List<TiffDataType> GetDataTypes()
    {
        return this.exifData;
    }

    /// <summary>
    /// Every hook below is an empty virtual method, so a derived converter need override only the
    /// ones it uses.
    /// </summary>
    public virtual void OnBeforeWrite() { }

    public virtual void OnAfterWrite() { }

    public virtual void OnBeginPage() { }

    public virtual void OnEndPage() { }

    public virtual void OnBeginStrip() { }

    public virtual void OnEndStrip() { }

    public virtual void OnBeginTile() { }

    public virtual void OnEndTile() { }

    public virtual void OnBeginDirectory() { }

    public virtual void OnEndDirectory() { }

    public virtual void OnWriteHeader() { }

    public virtual void OnWriteFooter() { }

    public virtual void OnWriteTag() { }

    public virtual void OnWriteValue() { }

    public virtual void OnFlush() { }

    public virtual void OnReset() { }

    public virtual void OnValidate() { }

    public virtual void OnCommit() { }

    public virtual void OnRollback() { }

    public virtual void OnClose() { }

    public virtual void OnFinish() { }
}
