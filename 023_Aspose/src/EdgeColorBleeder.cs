/// <summary>
/// Spreads colour from pixels with nonzero alpha into neighbouring pixels whose alpha is zero,
/// working on a copy of the bitmap's 32bpp ARGB bytes. Each iteration first scans horizontal
/// neighbour pairs, then vertical pairs. It copies the colour bytes into the transparent pixel and
/// records the source alpha in a side array. A final pass writes those alphas back. Because alpha
/// changes only in that last pass, a pixel filled during an iteration cannot act as a source until
/// the next iteration. So each iteration grows the opaque area by at most one pixel per direction.
/// </summary>
internal static class EdgeColorBleeder {
    public static void ExpandOpaquePixels(System.Drawing.Bitmap bitmap, int iterations) {
        int width = bitmap.Width, height = bitmap.Height;
        System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(0, 0, width, height);
        // LockBits converts to 32bpp ARGB, whose bytes run B, G, R, A in memory, so offset + 3 is
        // the alpha byte.
        System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(bounds, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        nint scan0 = bitmapData.Scan0;
        // With 4 bytes per pixel the stride is a multiple of 4, so offset >> 2 gives each pixel
        // its own index into alphas.
        int stride = System.Math.Abs(bitmapData.Stride), byteCount = stride * height, pixelCount = byteCount >> 2;
        byte[] pixels = new byte[byteCount];
        System.Runtime.InteropServices.Marshal.Copy(scan0, pixels, 0, byteCount);
        // Holds the alphas to apply after both scans. Entries are never cleared, so they stay set
        // across iterations.
        byte[] alphas = new byte[pixelCount];
        for (int iteration = 0; iteration < iterations; iteration++) {
            for (int y = 0; y < height; y++) {
                int offset = y * stride;
                int x = 0;
                // The loop stops one pixel before the row end because each step reads pixel x and
                // pixel x + 1.
                while (x < width - 1) {
                    int next = offset + 4;
                    byte alpha = pixels[offset + 3], nextAlpha = pixels[next + 3];
                    // At most one of the two branches can fire for a pair. A transparent pixel
                    // between two opaque pixels is written twice, first from its left neighbour
                    // and then from its right one, so the right neighbour's colour and alpha win.
                    if (alpha == 0 && nextAlpha != 0) {
                        pixels[offset] = pixels[next];
                        pixels[offset + 1] = pixels[next + 1];
                        pixels[offset + 2] = pixels[next + 2];
                        alphas[offset >> 2] = nextAlpha;
                    }
                    if (nextAlpha == 0 && alpha != 0) {
                        pixels[next] = pixels[offset];
                        pixels[next + 1] = pixels[offset + 1];
                        pixels[next + 2] = pixels[offset + 2];
                        alphas[next >> 2] = alpha;
                    }
                    x++;
                    offset += 4;
                }
            }
            // The last row is skipped because each pixel is paired with the one a stride below. As
            // in the horizontal scan, a pixel with opaque neighbours above and below ends with the
            // colour of the one below.
            for (int y = 0; y < height - 1; y++) {
                int offset = y * stride;
                int x = 0;
                while (x < width) {
                    int below = offset + stride;
                    byte alpha = pixels[offset + 3], belowAlpha = pixels[below + 3];
                    if (alpha == 0 && belowAlpha != 0) {
                        pixels[offset] = pixels[below];
                        pixels[offset + 1] = pixels[below + 1];
                        pixels[offset + 2] = pixels[below + 2];
                        alphas[offset >> 2] = belowAlpha;
                    }
                    if (belowAlpha == 0 && alpha != 0) {
                        pixels[below] = pixels[offset];
                        pixels[below + 1] = pixels[offset + 1];
                        pixels[below + 2] = pixels[offset + 2];
                        alphas[below >> 2] = alpha;
                    }
                    x++;
                    offset += 4;
                }
            }
            // Recorded alphas are applied only now, so newly filled pixels are still seen as
            // transparent during both scans of this iteration.
            for (int y = 0; y < height; y++) {
                int offset = y * stride;
                int x = 0;
                while (x < width) {
                    if (alphas[offset >> 2] != 0) {
                        pixels[offset + 3] = alphas[offset >> 2];
                    }
                    x++;
                    offset += 4;
                }
            }
        }
        // The working array is copied back before unlocking. Without this copy the bitmap would
        // stay unchanged.
        System.Runtime.InteropServices.Marshal.Copy(pixels, 0, scan0, byteCount);
        bitmap.UnlockBits(bitmapData);
    }
}
