/*
 * Exports PostScript images by wrapping each one in a loader that uses winding fill and handing it
 * to the base RenderPages. Any other image type is rejected with ArgumentException.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.PostScript;
using ZenviNor.ImageOptions;

internal sealed class PostScriptExporter : VectorImageExporter
{
    public override Type GetImageType()
    {
        return typeof(PostScriptImage);
    }

    public override void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        PostScriptImage postScriptImage = image as PostScriptImage;
        if (postScriptImage != null)
        {
            PostScriptLoader loader = new PostScriptLoader(postScriptImage, FillMode.Winding);
            this.RenderPages(postScriptImage, loader, stream, options, bounds);
        }
        else
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923314817));
        }
    }

    internal override ImageBase CreateSaveContext(ImageOptionsBase settings)
    {
        // The save context comes from ExportMapper for the given settings.
        return ExportMapper.ConverterFor(settings);
    }
}
