/*
 * Builds a blank PSD layer. It gets a section resource that marks it as an ordinary or background
 * layer, followed by the default resources for its type. Its bounds come from a rectangle, and it
 * is fully opaque, visible and has four raw channels with IDs −1, 0, 1 and 2. GetSignature returns
 * 943868237, which is 0x3842494D, the same value UnicodeNameLoader checks first.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using System;
using System.Collections.Generic;

internal sealed class LayerBuilder
{
    public LayerBuilder()
    {
    }

    internal static int GetSignature()
    {
        return 943868237;
    }

    internal static Layer CreateLayer(int layerType, string name, Rectangle rect, bool isBackground)
    {
        // Resources are assigned before InitializeLayer, which does not touch them.
        LayerResource[] resources = CreateResources(layerType, isBackground);

        Layer layer = new Layer();
        layer.Resources = resources;
        InitializeLayer(layer, name, rect);

        return layer;
    }

    internal static void InitializeLayer(Layer layer, string name, Rectangle rect)
    {
        layer.Top = rect.Top;
        layer.Left = rect.Left;
        layer.Bottom = rect.Bottom;
        layer.Right = rect.Right;
        layer.avgq().ajxx(rect.Width);
        layer.avgq().ajxw(rect.Height);
        layer.Flags = LayerFlags.HasUsefulInformation;

        layer.Name = name;
        layer.Opacity = 0xFF;
        layer.IsVisible = true;

        // E.g. a 100 × 50 rectangle gives four ChunkedByteArrays created with 5000 each. In PSD,
        // channel −1 is the transparency mask and 0–2 are the colour channels.
        int channelLength = rect.Width*rect.Height;
        layer.ChannelInformation = new ChannelInformation[4]
                                       {
                                           new ChannelInformation(new ChunkedByteArray(channelLength), CompressionMethod.Raw, rect.Width, rect.Height, layer.avgq()) {ChannelID = -1},
                                           new ChannelInformation(new ChunkedByteArray(channelLength), CompressionMethod.Raw, rect.Width, rect.Height, layer.avgq()) {ChannelID = 0},
                                           new ChannelInformation(new ChunkedByteArray(channelLength), CompressionMethod.Raw, rect.Width, rect.Height, layer.avgq()) {ChannelID = 1},
                                           new ChannelInformation(new ChunkedByteArray(channelLength), CompressionMethod.Raw, rect.Width, rect.Height, layer.avgq()) {ChannelID = 2}
                                       };
    }

    private static LayerResource[] CreateResources(int layerType, bool isBackground)
    {
        LnsrResource lnsrRes;
        if (!isBackground)
        {
            lnsrRes = LayerResourceFactory.CreateLnsrResource(LnsrResourceType.Layr);
        }
        else
        {
            lnsrRes = LayerResourceFactory.CreateLnsrResource(LnsrResourceType.Bgnd);
        }

        List<LayerResource> resources = new List<LayerResource>();
        // The section resource always comes first, ahead of the type's default resources.
        resources.Add(lnsrRes);

        resources.AddRange(LayerResourceFactory.CreateDefaultResources(layerType));
        return resources.ToArray();
    }
}
