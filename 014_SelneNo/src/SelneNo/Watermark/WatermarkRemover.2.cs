/*
 * Removes a watermark by passing the image and options to the shared script engine and casting its
 * result to RasterImage.
 */
using SelneNo.Watermark.Options;
namespace SelneNo.Watermark
{
    public static class WatermarkRemover
    {
        public static RasterImage PaintOver(RasterImage source, WatermarkOptions options)
        {
            return (RasterImage)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "VatU5QQzVzv", new object[] { source, options });
        }
    }
}
