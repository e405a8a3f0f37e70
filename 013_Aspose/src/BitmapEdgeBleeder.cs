/*
 * Spreads the color of pixels that are not fully transparent into neighbouring fully transparent
 * pixels. ExpandOpaquePixels locks the bitmap as 32-bit ARGB and copies its bytes into a managed
 * array. It then runs level iterations, each made of a horizontal pass, a vertical pass and a
 * commit pass. The first two passes copy RGB at once but stage the neighbour's alpha in a separate
 * per-pixel array, and the commit pass writes that staged alpha back. The edited bytes are finally
 * copied into the bitmap before it is unlocked.
 */
using Aspose.Drawing;
using Aspose.Drawing.Imaging;

/// <summary>
/// Provides methods that can be used to apply color-specific FX
/// by directly manipulating the pixel data.
/// </summary>
internal static class BitmapEdgeBleeder
{
    /// <summary>
    /// Spreads the color and alpha of opaque pixels into neighbouring fully transparent pixels.
    /// </summary>
    /// <param name="image">Bitmap to apply effect to. It is modified in place.</param>
    /// <param name="level">Basically how often to iterate</param>
    public static void ExpandOpaquePixels(Bitmap image, int level)
    {
        var width = image.Width;
        var height = image.Height;

        var rect = new Rectangle(0, 0, width, height);
        // In this format each pixel takes four bytes, with alpha at offset 3.
        var bitmapData = image.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
        var addr = bitmapData.Scan0;
        var stride = System.Math.Abs(bitmapData.Stride);
        int length;
        length = stride * height;
        var pixels = new byte[length];

        System.Runtime.InteropServices.Marshal.Copy(addr, pixels, 0, length);

        // Staged alpha, one byte per pixel, indexed by byte offset divided by four; zero means
        // nothing staged. Filled pixels still read as transparent until the commit, so they cannot
        // spread again in the same iteration. Each iteration therefore grows the region by one
        // pixel left, right, up and down.
        var results = new byte[length >> 2];

        // First, we move along scanlines as we read them
        for (int iteration = 0; iteration < level; iteration++)
        {
            for (int y = 0; y < height; y++)
            {
                int loc = y * stride;

                // Stops one pixel short because each step compares pixel x with pixel x + 1.
                for (int x = 0; x < width - 1; x++)
                {
                    int px = loc + 4;

                    byte alpa0 = pixels[loc + 3];
                    byte alpa1 = pixels[px + 3];

                    // A transparent pixel between two opaque ones is filled twice, and the later
                    // write wins. For alphas 0, 200, 0 in a row, both ends take the middle pixel's
                    // color and alpha 200.
                    if (alpa0 == 0 && alpa1 != 0)
                    {
                        pixels[loc] = pixels[px];
                        pixels[loc + 1] = pixels[px + 1];
                        pixels[loc + 2] = pixels[px + 2];
                        results[loc >> 2] = alpa1;
                    }
                    if (alpa1 == 0 && alpa0 != 0)
                    {
                        pixels[px] = pixels[loc];
                        pixels[px + 1] = pixels[loc + 1];
                        pixels[px + 2] = pixels[loc + 2];
                        results[px >> 2] = alpa0;
                    }
                    loc += 4;

                }
            }

            // Second, we move down thru scanlines vertically.
            for (int y = 0; y < height - 1; y++)
            {
                int loc0 = y * stride;

                for (int x = 0; x < width; x++)
                {
                    // The pixel directly below, one stride further on.
                    int loc1 = loc0 + stride;


                    byte alpa0 = pixels[loc0 + 3];
                    byte alpa1 = pixels[loc1 + 3];

                    if (alpa0 == 0 && alpa1 != 0)
                    {
                        pixels[loc0] = pixels[loc1];
                        pixels[loc0 + 1] = pixels[loc1 + 1];
                        pixels[loc0 + 2] = pixels[loc1 + 2];
                        results[loc0 >> 2] = alpa1;
                    }
                    if (alpa1 == 0 && alpa0 != 0)
                    {
                        pixels[loc1] = pixels[loc0];
                        pixels[loc1 + 1] = pixels[loc0 + 1];
                        pixels[loc1 + 2] = pixels[loc0 + 2];
                        results[loc1 >> 2] = alpa0;
                    }
                    loc0 += 4;
                }
            }

            for (int y = 0; y < height; y++)
            {
                int loc = y * stride;

                for (int x = 0; x < width; x++)
                {
                    if (results[loc >> 2] != 0) pixels[loc + 3] = results[loc >> 2];
                    loc += 4;
                }
            }
        }

        // This copy must come before UnlockBits. With level zero or less, the bytes go back
        // unchanged.
        System.Runtime.InteropServices.Marshal.Copy(pixels, 0, addr, length);
        image.UnlockBits(bitmapData);
    }
}
