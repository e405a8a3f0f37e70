/*
 * Renders a glTF image through the shared vector export path: it checks the image type, wraps the
 * image in a winding-fill rasterizer, and hands that rasterizer to RenderPages.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.GLB;
using ZenviNor.ImageOptions;

/// <summary>
/// Exports glTF images through the vector image pipeline.
/// </summary>
internal sealed class GltfImageExporter : VectorImageExporter
{
    public override Type GetImageType()
    {
        return typeof(GltfImageBase);
    }

    public override void Export(Image a, Stream b, ImageOptionsBase c, Rectangle g)
    {
        GltfImageBase image = a as GltfImageBase;
        // Any other image type is rejected with an ArgumentException.
        if (image == null)
            throw new ArgumentException(ResourceStrings2.GetString(-923314817));

        GltfRasterizer rasterizer = new GltfRasterizer(image, FillMode.Winding);
        RenderPages(a, rasterizer, b, c, g);
    }
}
