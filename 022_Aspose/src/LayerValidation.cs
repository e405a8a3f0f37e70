/*
 * Argument checks for layer operations on a PsdImage, each of which throws rather than returning a
 * result.
 */
using System;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.ResourceBlocks;

internal static class LayerValidation
{
    internal static void ValidateLayerGroup(LayerGroup layer, PsdImage image)
    {
        if (layer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109658423));
        }
        // A group must already belong to this image.
        if (layer.Container != image)
        {
            throw new PsdImageException(StringTable.DecodeString(2109658402));
        }
    }
    internal static void ValidateLayer(Layer layer, PsdImage image)
    {
        if (layer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109658466));
        }
        // Only a layer already in this image's tree is rejected, with its index in the message. A
        // layer from another container passes.
        if (layer.Container == image)
        {
            int num = new LayerTreeEditor(image).GetLayerIndex(layer);
            if (num >= 0)
            {
                throw new PsdImageArgumentException(StringTable.DecodeString(2109658473) + num.ToString() + StringTable.DecodeString(2109499737));
            }
        }
    }
    internal static void ValidateIndex(int index, int count)
    {
        // index == count is allowed, so a count of 3 accepts 0 through 3.
        if (index < 0 || index > count)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109658287), index, StringTable.DecodeString(2109658330) + count.ToString());
        }
    }
}
