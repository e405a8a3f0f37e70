/*
 * Exports CGM images to a stream by wrapping the image in a CgmRenderer and handing it to the base
 * page renderer; any other image type is rejected.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cgm;
using ZenviNor.ImageOptions;

internal sealed class CgmImageSaver : VectorImageExporter
{
    public override Type GetImageType()
    {
        return typeof(CgmImage);
    }

    public override void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        if (image is CgmImage)
        {
            var cgm_renderer = new CgmRenderer((CgmImage)image, FillMode.MayNotLeaveCanvas);
            RenderPages(image, cgm_renderer, stream, options, bounds);
            return;
        }
        // Any input that is not a CgmImage ends here with ArgumentException.
        throw new ArgumentException(ResourceStrings2.GetString(-923314817));
    }

    internal override ImageBase CreateSaveContext(ImageOptionsBase options)
    {
        return ExportMapper.ConverterFor(options);
    }
}
