/*
 * Tests whether every bit of a layer mask flag is set in the source, comparing only the low eight
 * bits.
 */
using Aspose.PSD.FileFormats.Psd.Layers;

[InternalMarker]
internal static class LayerMaskHelper
{
    [InternalMarker]
    public static bool HasFlags(LayerMaskFlags source, LayerMaskFlags flag)
    {
        return ((byte)source & (byte)flag) == (byte)flag;
    }
}
