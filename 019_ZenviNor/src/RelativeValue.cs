/*
 * Transformer for level -7 that holds a weight and a count. One TryCreate copies another
 * RelativeValue, and the other builds a new one from a level, weight and count. Both return false
 * with a null output when the input does not fit.
 */
using ZenviNor.FileFormats.Dwg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using ZenviNor.CADApp;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.PngJpegMultilayer;
using ZenviNor.Extensions;
using Point = ZenviNor.NonSerializableTypes.Point;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;


internal sealed partial class RelativeValue : Transformer
{

    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetLevel()
    {
        return -7;
    }

    protected override bool TryCreate(Transformer a, out Transformer b)
    {
        RelativeValue c = a as RelativeValue;
        b = null;
        if (c == null)
        {
            return false;
        }
        b = new RelativeValue(c.GetWeight(), c.GetCount());
        return true;
    }

    /// <summary>
    /// Only the level is checked. b becomes the weight and c the count, so (-7, 0.5, 3) gives a
    /// RelativeValue with weight 0.5 and count 3.
    /// </summary>
    protected override bool TryCreate(int a, double b, int c, out Transformer g)
    {
        g = null;
        if (a != this.GetLevel())
        {
            return false;
        }
        g = new RelativeValue(b, c);
        return true;
    }
}
