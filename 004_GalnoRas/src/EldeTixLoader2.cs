/*
 * Loads an image from the start of the stream, then passes it to WatermarkDrawer with whether
 * either license flag is set.
 */
using System.IO;
using ZenviNor;

internal static class EldeTixLoader2
{
    internal static Image Load(Stream fileStream)
    {
        fileStream.Seek(0, SeekOrigin.Begin);

        var image = Image.Load(fileStream);
        bool licensed = GalnoRas.Annotation.License.csky || GalnoRas.Annotation.License.cskz;
        WatermarkDrawer.DrawWatermark(image, licensed);

        return image;
    }
}
