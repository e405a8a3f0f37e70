/*
 * Exports DWF images as vector output: Export accepts only a DwfImage, throws ArgumentException
 * for any other image, and hands the DwfImage with a winding-fill page renderer to the base
 * RenderPages.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Dwf;
using ZenviNor.ImageOptions;

internal sealed class DwfExporter2 : VectorImageExporter
{
    public override Type GetImageType()
    {
        return typeof(DwfImage);
    }

    public override void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle imageRectangle)
    {
        var dwfImage = image as DwfImage;
        if (dwfImage == null)
        {
            throw new ArgumentException("Not supported image type");
        }
        DwfPageRenderer renderer = new DwfPageRenderer(dwfImage, FillMode.Winding);
        this.RenderPages(dwfImage, renderer, stream, options, imageRectangle);
    }
}
