/*
 * Starts every builder with defaults: version 3, RGB color mode, a 26-element descriptor array,
 * and the default pixels and bounds from PattResourceData, passed with a zero byte.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed partial class PattResourceBuilder
{
    private byte[] data;
    private int version;
    private Rectangle bounds;
    private ColorModes colorMode;
    private LayerDescriptor[] descriptors;

    public PattResourceBuilder()
    {
        this.SetVersion(3);
        this.SetColorMode(ColorModes.Rgb);
        this.SetDescriptors(new LayerDescriptor[26]);
        PixelsData pixelsData = PattResourceData.CreateDefaultPixels();
        this.SetPixels(pixelsData.Pixels, pixelsData.Bounds, (byte)0);
    }
}
