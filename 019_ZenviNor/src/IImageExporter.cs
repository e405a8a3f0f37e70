/*
 * Exports an Image to a Stream with given options, in one overload with an extra rectangle. It
 * also reports its image type, the unit type for a set of options, and a computed page size.
 */
using ZenviNor;
using ZenviNor.ImageOptions;
using System;
using System.IO;

internal interface IImageExporter
{
    Type GetImageType();
   void Export(Image p0, Stream p1, ImageOptionsBase p2);
   void Export(Image p0, Stream p1, ImageOptionsBase p2, ZenviNor.Rectangle p3);
    SizeF CalculateSize(PageSizingOptions p0, Image p1, CadRasterizationOptions p2, ImageOptionsBase p3, int p4, IRasterizer p5, SizeF p6);
   UnitType GetUnitType(ImageOptionsBase p0);
}
