using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;
using Newtonsoft.Json;

/// <summary>
/// Loads TIFF image data by tiles or by regions
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class TiffTiledLoader : TiffImageBase
{
    /// <summary>
    /// Reads the image data.
    /// </summary>
    /// <param name="reader">The stream container.</param>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="loader">The image pixels loader.</param>
    public override void ReadPartialArgb32(TiffStreamReader reader, Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        // Tiled images give the loader the bounds of one tile at the origin; striped images use
        // the requested rectangle itself.
        var tileBounds = IsTiled ? new Rectangle(0, 0, TileWidth, TileHeight) : rectangle;
        var dataLoadTask = IsTiled ? (IPixelRowSink)new TiffTileLoader(this, reader, loader, tileBounds)
            : new TiffRegionLoader(this, reader, loader, rectangle);

        // The memory manager is set before processing starts, so the task has it when it runs.
        dataLoadTask.MemoryMgr = Frame.GetMemoryManager();
        TileProcessor.Process(rectangle, (IRegionInvalidator)dataLoadTask, (IProgressSource2)GetLoadOptions());
    }

    /// <summary>
    /// Reads the image data.
    /// </summary>
    /// <param name="reader">The stream container.</param>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="settings">The image raw pixels loader settings.</param>
    /// <param name="loader">The image raw pixels loader.</param>
    public override void ReadPartialRawData(TiffStreamReader reader, Rectangle rectangle, RawDataSettings settings, IPartialRawDataLoader loader)
    {
        // In the striped case tileBounds equals the requested rectangle.
        var tileBounds = IsTiled ? new Rectangle(0, 0, TileWidth, TileHeight) : rectangle;
        var dataLoadTask = IsTiled
            ? (TiffTileLoaderBase)new TiledRawDataLoader(this, reader, settings, loader, tileBounds)
            : new TiffTileRawDataLoader(this, reader, settings, loader, tileBounds);

        // The raw-data task is disposed after processing, also when processing throws.
        using (dataLoadTask)
        {
            TileProcessor.Process(rectangle, (IRegionInvalidator)dataLoadTask, (IProgressSource2)GetLoadOptions());
        }
    }
}
