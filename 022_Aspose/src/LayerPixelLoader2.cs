internal partial class LayerPixelLoader2 : Aspose.PSD.IRasterImageArgb32PixelLoader, Aspose.PSD.IRasterImageRawDataLoader
{
    Aspose.PSD.FileFormats.Psd.Layers.Layer layer;
    Aspose.PSD.IColorPalette palette;
    PsdImage2 image;
    /// <summary>
    /// Replaced in the constructor by a new instance that also carries the palette and the image's
    /// pixel data format, so the object created here is discarded.
    /// </summary>
    Aspose.PSD.RawDataSettings rawDataSettings = new Aspose.PSD.RawDataSettings();
    public LayerPixelLoader2(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, Aspose.PSD.IColorPalette palette, PsdImage2 image)
    {
        this.llx(layer);
        this.palette = palette;
        this.image = image;
        rawDataSettings = new Aspose.PSD.RawDataSettings{ColorPalette = palette, PixelDataFormat = image.acve()};
    }
    /// <summary>
    /// True only when some channel has an ID that is non-negative or exactly -1, and a non-null
    /// zhq() whose jjj() is above 0. A null layer, a null channel array or an empty array returns
    /// false at once. IDs below -1 never count: channels -2 (with data) and 0 (without data) give
    /// false, while adding a channel -1 with data gives true.
    /// </summary>
    public bool IsRawDataAvailable
    {
        get
        {
            if (layer == null || layer.ChannelInformation == null)
            {
                return false;
            }
            Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation[] channels = layer.ChannelInformation;
            if (channels.Length == 0)
            {
                return false;
            }
            
            foreach (Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation channel in channels)
            {
                if (channel.ChannelID >= 0 || channel.ChannelID == -1)
                {
                    if (channel.zhq() != null && channel.zhq().jjj() > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
    
    public Aspose.PSD.RawDataSettings RawDataSettings
    {
        get
        {
            return rawDataSettings;
        }
    }
    
    /// <summary>
    /// Packs this loader, the rectangle and the destination loader, in that order, into a
    /// three-element array. It passes the array with a fixed string key to DynamicInvoker's abpj,
    /// and because the method is virtual, derived loaders can replace this path.
    /// </summary>
    public virtual void LoadPartialArgb32Pixels(Aspose.PSD.Rectangle rectangle, Aspose.PSD.IPartialArgb32PixelLoader loader)
    {
        object[] arguments = new object[3];
        arguments[0] = this;
        arguments[1] = rectangle;
        arguments[2] = loader;
        DynamicInvoker.t().abpj(DynamicInvoker.qen(), "<_Z@b8OuLq", arguments);
    }
    
    /// <summary>
    /// Builds a RawDataLoadOperation whose image is the layer's agsc() result and whose rectangle
    /// also serves as its bounds. RegionRenderer.ipq then runs it over that rectangle with no
    /// progress source.
    /// </summary>
    public void LoadRawData(Aspose.PSD.Rectangle rectangle, Aspose.PSD.RawDataSettings settings, Aspose.PSD.IPartialRawDataLoader loader)
    {
        IPixelRegion operation = new LayerPixelLoader2.RawDataLoadOperation(layer, palette, layer.agsc(), rectangle, loader, rectangle, settings);
        RegionRenderer.ipq(rectangle, operation, (ProgressSource)null);
    }
    /// <summary>
    /// Holds the state for one partial ARGB32 load: layer, palette, image, target rectangle and
    /// destination loader.
    /// </summary>
    private sealed class PartialArgb32Loader : IPixelRegion
    {
        readonly Aspose.PSD.IPartialArgb32PixelLoader loader;
        readonly Aspose.PSD.FileFormats.Psd.Layers.Layer layer;
        readonly Aspose.PSD.IColorPalette palette;
        readonly PsdImage2 image;
        Aspose.PSD.Rectangle rectangle;
        public PartialArgb32Loader(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, Aspose.PSD.IColorPalette palette, PsdImage2 image, Aspose.PSD.Rectangle rectangle, Aspose.PSD.IPartialArgb32PixelLoader loader, Aspose.PSD.Rectangle bounds)
        {
            this.layer = layer;
            this.rectangle = rectangle;
            this.loader = loader;
            this.palette = palette;
            this.image = image;
        }
    }

    /// <summary>
    /// Per-request state created by LoadRawData, holding the destination loader and the settings
    /// for that request.
    /// </summary>
    internal sealed class RawDataLoadOperation : IPixelRegion
    {
        readonly Aspose.PSD.IPartialRawDataLoader loader;
        readonly Aspose.PSD.FileFormats.Psd.Layers.Layer layer;
        readonly Aspose.PSD.IColorPalette palette;
        readonly PsdImage2 image;
        Aspose.PSD.Rectangle rectangle;
        Aspose.PSD.RawDataSettings settings;
        public RawDataLoadOperation(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, Aspose.PSD.IColorPalette palette, PsdImage2 image, Aspose.PSD.Rectangle rectangle, Aspose.PSD.IPartialRawDataLoader loader, Aspose.PSD.Rectangle bounds, Aspose.PSD.RawDataSettings settings)
        {
            this.layer = layer;
            this.rectangle = rectangle;
            this.loader = loader;
            this.palette = palette;
            this.image = image;
            this.settings = settings;
            // Line size is the channel count times the rectangle width, so a 4-channel layer over
            // a 100-pixel-wide rectangle gives 400. It reads the rectangle field, so it must
            // follow that assignment.
            this.settings.LineSize = layer.ChannelsCount * this.rectangle.Width;
        }
    }
}
