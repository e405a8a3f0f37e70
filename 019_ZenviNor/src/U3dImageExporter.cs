/*
 * Exports only U3dImage images and throws ArgumentException for any other type. The source is
 * wrapped in a U3dImageRenderer set to software rendering, which is passed to RenderPages with the
 * stream, options and bounds.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.U3d;
using ZenviNor.ImageOptions;

internal sealed class U3dImageExporter : VectorImageExporter
{
    public override Type GetImageType()
    {
        return typeof(U3dImage);
    }

    public override void Export(Image img, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        if (!(img is U3dImage))
        {
            throw new ArgumentException("Wrong type of source image.");
        }

        U3dImageRenderer rasterizationOptions = new U3dImageRenderer((U3dImage)img, FillMode.SoftwareRendering);

        this.RenderPages(img, rasterizationOptions, stream, options, bounds);
    }
}
