/*
 * Converts a raster image to an array of doubles holding four channels per pixel in A, R, G, B
 * order scaled to 0 to 1, and converts such an array back into a PNG image.
 */
using SelneNo;
using SelneNo.FileFormats.Png;

using RasterDataSource = global::SelneNo.RasterImage;

internal static class PixelConversion
{
    internal static ColorData2 ToNormalizedPixels(RasterDataSource image)
    {
        int i;
        double[] pixels;
        var width = image.Width;
        var height = image.Height;
        var argbPixels = image.LoadArgb32Pixels(image.Bounds);
        // Pixels arrive in row order from the full bounds; pixel i fills slots 4i to 4i+3.
        pixels = new double[4 * width * height];
        for (i = 0; i < argbPixels.Length; i++)
        {
            var argb32 = argbPixels[i];
            var a = (argb32 >> 24) & 0xff;
            var r = (argb32 >> 16) & 0xff;
            var g = (argb32 >> 8) & 0xff;
            var b = (argb32 >> 0) & 0xff;
            // Multiplying by 1/255 maps 0 to 255 onto 0 to 1: a channel of 128 becomes about
            // 0.502.
            pixels[i * 4] = a * (1.0 / 255);
            pixels[i * 4 + 1] = r * (1.0 / 255);
            pixels[i * 4 + 2] = g * (1.0 / 255);
            pixels[i * 4 + 3] = b * (1.0 / 255);
        }
        return new ColorData2(pixels, width, height, 4);
    }

    internal static RasterDataSource FromNormalizedPixels(ColorData2 source)
    {
        int i;
        double[] pixels;
        var width = source.GetWidth();
        var height = source.GetHeight();
        pixels = source.GetPixels();
        int[] p;
        PngImage image = new PngImage(width, height);
        p = new int[width * height];
        for (i = 0; i < p.Length; i++)
        {
            // The cast truncates: 0.502 gives 128, but exactly 0.5 gives 127.5 and so 127.
            var a = (byte)(pixels[i * 4] * 255);
            var r = (byte)(pixels[i * 4 + 1] * 255);
            var g = (byte)(pixels[i * 4 + 2] * 255);
            var b = (byte)(pixels[i * 4 + 3] * 255);
            // Alpha goes into the top eight bits, so an alpha of 128 or more makes the packed int
            // negative.
            var c = ((a << 24) | (r << 16) | (g << 8) | (b));
            p[i] = c;
        }
        image.SaveArgb32Pixels(new global::SelneNo.Rectangle(0, 0, width, height), p);
        return image;
    }
}
