/*
 * Plays a ToleranceValue as a metafile onto a 32-bit ARGB raster sized by its rounded scale and
 * offset, then writes the raster to the stream as TIFF. GetSize reports the same two values.
 */
using System;
using System.IO;
using ZenviNor;

internal sealed class ImageExporter
{
    public static Size GetSize(ToleranceValue value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923744596));
        }

        return new Size(value.GetRoundedScale(), value.GetRoundedOffset());
    }

    public static void Export(ToleranceValue value, Stream stream)
    {
        MetafileRenderer2 renderer = new MetafileRenderer2();
        using (RasterImage3 image = new RasterImage3(value.GetRoundedScale(), value.GetRoundedOffset(), PixelFormat3.Format32bppArgb))
        {
            // The nested using blocks dispose the bridge before the image, both after the TIFF
            // write.
            using (RenderBridge bridge = RenderBridge.FromHandle(image))
            {
                renderer.PlayMetafile(value, bridge);
                image.Write6(stream, ImageFormatId.GetTiff());
            }
        }
    }
}
