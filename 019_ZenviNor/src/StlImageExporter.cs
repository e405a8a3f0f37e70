/*
 * Exports STL images by wrapping them in a solid-fill StlRenderer and handing the rendering to the
 * inherited RenderPages; GetImageType reports StlImage as the supported type.
 */
using System;
using System.IO;

internal sealed class StlImageExporter : VectorImageExporter
{
    public override global::System.Type GetImageType()
    {
        return typeof(global::ZenviNor.FileFormats.Stl.StlImage);
    }

    public override void Export(global::ZenviNor.Image image, global::System.IO.Stream stream, global::ZenviNor.ImageOptions.ImageOptionsBase options, global::ZenviNor.Rectangle bounds)
    {
        if (image is global::ZenviNor.FileFormats.Stl.StlImage)
        {
            StlRenderer renderer = new StlRenderer((global::ZenviNor.FileFormats.Stl.StlImage)image, FillMode.Solid);
            RenderPages(image, renderer, stream, options, bounds);
            return;
        }
        // Any image that is not an StlImage is rejected with an ArgumentException.
        throw new global::System.ArgumentException(ResourceStrings2.GetString(-923314817));
    }
}
