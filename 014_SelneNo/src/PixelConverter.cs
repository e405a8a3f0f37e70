/*
 * Converts a raster image's ARGB32 pixels to and from a buffer of four doubles per pixel, in A, R,
 * G, B order, each scaled from 0..255 to 0..1. FromNormalizedBuffer expects that same layout and
 * returns a new PngImage of the buffer's size.
 */
using SelneNo;
using SelneNo.FileFormats.Png;

internal static class PixelConverter
{
    internal static PixelBuffer5 ToNormalizedBuffer(RasterImage image)
    {
        int width = image.Width;
        int height = image.Height;
        var data = image.LoadArgb32Pixels(image.Bounds);
        var tresult1 = new double[4*width*height];
        for (int i = 0; i < data.Length; i++)
        {
            int c = data[i];
            // Alpha comes from the top byte of the packed int and blue from the lowest.
            var a = (byte) ((c >> 24) & 0xFF);
            var r = (byte) ((c >> 16) & 0xFF);
            var g = (byte) ((c >> 8) & 0xFF);
            var b = (byte) (c & 0xFF);
            tresult1[i*4] = a*(1d/255);
            tresult1[i*4 + 1] = r*(1d/255);
            tresult1[i*4 + 2] = g*(1d/255);
            tresult1[i*4 + 3] = b*(1d/255);
        }

        return new PixelBuffer5(tresult1, width, height, 4);
    }

    internal static RasterImage FromNormalizedBuffer(PixelBuffer5 doubles)
    {
        int width = doubles.GetWidth();
        int height = doubles.GetHeight();
        var rdata = doubles.GetPixels();
        var result = new PngImage(width, height);
        var tresult1 = new int[width*height];
        for (int i = 0; i < tresult1.Length; i++)
        {
            // Scaling back truncates instead of rounding: 0.5 becomes 127.5 and then 127.
            var a = (byte) (rdata[i*4]*255);
            var r = (byte) (rdata[i*4 + 1]*255);
            var g = (byte) (rdata[i*4 + 2]*255);
            var b = (byte) (rdata[i*4 + 3]*255);
            int c = (a << 24) | (r << 16) | (g << 8) | b;
            tresult1[i] = c;
        }

        result.SaveArgb32Pixels(new SelneNo.Rectangle(0, 0, width, height), tresult1);
        return result;
    }
}
