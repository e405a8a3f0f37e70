/*
 * Turns arrays of gradient transparency or color points into new lists. A null array gives an
 * empty list, so callers never get null. Otherwise the list holds the same point objects as the
 * array: adding or removing entries leaves the array alone, while changes to a point show through
 * both.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

internal static class PointListConverter
{
    internal static List<IGradientTransparencyPoint> ToTransparencyList(IGradientTransparencyPoint[] transparencyPoints)
    {
        List<IGradientTransparencyPoint> transparencyPointList;
        if (transparencyPoints != null)
        {
            transparencyPointList = new List<IGradientTransparencyPoint>(transparencyPoints);
        }
        else
        {
            transparencyPointList = new List<IGradientTransparencyPoint>();
        }
        return transparencyPointList;
    }

    internal static List<IGradientColorPoint> ToColorList(IGradientColorPoint[] colorPoints)
    {
        List<IGradientColorPoint> colorPointList;
        if (colorPoints != null)
        {
            colorPointList = new List<IGradientColorPoint>(colorPoints);
        }
        else
        {
            colorPointList = new List<IGradientColorPoint>();
        }
        return colorPointList;
    }
}
