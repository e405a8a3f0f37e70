/*
 * Copies Aspose.PSD layer properties into PsdLayer objects. ConvertLayers feeds each layer to
 * ConvertLayer in input order and logs a warning instead of failing when one throws, so the result
 * can be shorter than the input; a null array gives an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Logging;
using Aspose.PSD.FileFormats.Psd.Layers;

sealed class PsdLayerMapper
{
    public PsdLayer[] ConvertLayers(Layer[] layers)
    {
        if (layers == null) return new PsdLayer[0];
        List<PsdLayer> res = new List<PsdLayer>();
        foreach (Layer l in layers)
        {
            try
            {
                res.Add(ConvertLayer(l));
            }
            catch
            {
                Logging.LogWarning("PsdLayer Error");
            }
        }
        return res.ToArray();
    }
    public PsdLayer ConvertLayer(Layer layer)
    {
        // A null layer yields null, which ConvertLayers adds to its result as is.
        if (layer == null) return null;
        PsdLayer res = new PsdLayer();
        res.SetName(layer.Name);
        // A failure reading bits per pixel is only logged and the copy continues; the later reads
        // are unguarded, so their exceptions reach ConvertLayers.
        try
        {
            int bpp = layer.BitsPerPixel;
            res.SetBitsPerPixel(layer.BitsPerPixel);
        }
        catch
        {
            Logging.LogWarning("PsdLayer Error");
        }
        res.SetChannelCount(layer.ChannelsCount);
        res.SetLength(layer.Length);
        res.SetFlags(layer.Flags);
        res.SetHeight(layer.Height);
        res.SetWidth(layer.Width);
        res.SetTop(layer.Top);
        res.SetLeft(layer.Left);
        res.SetRight(layer.Right);
        res.SetBottom(layer.Bottom);
        res.SetOpacity(layer.Opacity);
        return res;
    }
}
