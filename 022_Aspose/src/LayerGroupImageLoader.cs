/*
 * Merges a layer group's layers for a requested region and hands the result to a caller's
 * callback, either as ARGB32 pixels or as raw data. Both paths shift the region with
 * TranslateLocation and build a LayerPixelLoader over the layers and group bounds, with a progress
 * context sized by the layer count. They then apply the group's options, render the region through
 * RegionRenderer and always dispose the loader.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed partial class LayerGroupImageLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private LayerGroup layerGroup;
    private RawDataSettings currentRawDataSettings = new RawDataSettings(); // the current raw data settings
    public LayerGroupImageLoader(LayerGroup layer)
    {
        this.layerGroup = layer;
    }
    public bool IsRawDataAvailable
    {
        get { return false; }
    }

    /// <summary>
    /// Returns the settings passed to the latest LoadRawData call, or a new default instance before
    /// the first call.
    /// </summary>
    public RawDataSettings RawDataSettings
    {
        get { return this.currentRawDataSettings; }
    }

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixelLoaderCallback)
    {
        rectangle.Location = this.TranslateLocation(rectangle.Location);
        PsdImage psdImage = (PsdImage)this.layerGroup.Container;
        // The owning image's sync root is held for the whole render, so gathering layers and
        // loading pixels happen under one lock per image.
        lock (psdImage.GetSyncRoot())
        {
            // The layers come from PsdImageHolder, and their count also sizes the progress context
            // below.
            Layer[] layers = PsdImageHolder.GetLayers(this.layerGroup, true);
            var loader = new LayerRendering.LayerPixelLoader(
                layers,
                rectangle,
                this.layerGroup.GetLayerBounds(),
                pixelLoaderCallback,
                ProgressFactory.CreateContext(layers.Length, ((ProgressSource)psdImage).ProgressEventHandler),
                psdImage.GetLoadSettings()
            );
            try
            {
                // Group options are applied before rendering starts, so every region the renderer
                // requests sees them.
                loader.ApplyGroupOptions(this.layerGroup.GetGroupOptions());
                RegionRenderer.Render(rectangle, loader, null);
            }
            finally
            {
                // Dispose sits in finally so the loader is released even when rendering throws.
                loader.Dispose();
            }
        }
    }

    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader dataLoaderCallback)
    {
        rectangle.Location = this.TranslateLocation(rectangle.Location);
        PsdImage psdImage = (PsdImage)this.layerGroup.Container;
        // The settings are stored before rendering, so RawDataSettings reports them even if the
        // load later fails.
        this.currentRawDataSettings = rawDataSettings;
        // This path takes the group's Layers array directly and also passes the image's CMYK and
        // RGB colour profiles with the raw data settings.
        var loader = new LayerRendering.LayerPixelLoader(
            this.layerGroup.Layers,
            rectangle,
            this.layerGroup.GetLayerBounds(),
            dataLoaderCallback,
            rawDataSettings,
            psdImage.CmykColorProfile,
            psdImage.RgbColorProfile,
            ProgressFactory.CreateContext(this.layerGroup.Layers.Length, ((ProgressSource)psdImage).ProgressEventHandler),
            psdImage.GetLoadSettings()
        );
        try
        {
            loader.ApplyGroupOptions(this.layerGroup.GetGroupOptions());
            RegionRenderer.Render(rectangle, loader, null);
        }
        finally
        {
            loader.Dispose();
        }
    }
}
