/// <summary>
/// Converts a bitmap to black and white in two ways, both working on a 32-bit ARGB byte copy of the
/// image. DitherToBitmap flattens the source onto white, then PackThresholdRows applies a fixed
/// brightness cut and packs the result into a 1-bit indexed bitmap. DitherBitmap instead runs
/// FloydSteinbergDither, which grays every pixel, blends partial transparency onto white, and
/// spreads each pixel's rounding error to neighbours not yet visited, giving an opaque 32-bit
/// bitmap of pure black and white. GetPixel, SetPixel, AddError and ClampAdd are per-pixel helpers
/// for that second path, handling pixels as A, R, G, B arrays.
/// </summary>
internal sealed class ImageDithering {
    internal static System.Drawing.Bitmap DitherToBitmap(System.Drawing.Bitmap source) {
        System.Drawing.Bitmap canvas = null;
        System.Drawing.Bitmap result;
        System.Drawing.Graphics graphics;
        System.Drawing.Imaging.BitmapData canvasData;
        int height = source.Height;
        int width = source.Width;
        // The source's resolution is copied only when DateConverter3.HasDefaultResolution returns
        // false for it; otherwise both the canvas and the result get 96 dpi.
        float dpiX = 96f;
        float dpiY = 96f;
        if (!DateConverter3.HasDefaultResolution(source)) {
            dpiX = source.HorizontalResolution;
            dpiY = source.VerticalResolution;
        }
        canvas = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        canvas.SetResolution(dpiX, dpiY);
        graphics = System.Drawing.Graphics.FromImage(canvas);
        try {
            // Clearing to white before drawing makes transparent source pixels come out white, so
            // the threshold treats them as light rather than as the zeroed channels of a fresh
            // canvas.
            graphics.Clear(System.Drawing.Color.White);
            graphics.DrawImageUnscaled(source, 0, 0);
        }
        finally {
            if (graphics != null) {
                graphics.Dispose();
            }
        }
        canvasData = canvas.LockBits(new System.Drawing.Rectangle(0, 0, canvas.Width, canvas.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        // Stride times height covers whole rows; at 32 bits per pixel the stride is width times 4,
        // which PackThresholdRows relies on when it derives the stride back from the array length.
        int size = canvasData.Stride * canvasData.Height;
        byte[] pixels = new byte[size];
        System.Runtime.InteropServices.Marshal.Copy(canvasData.Scan0, pixels, 0, size);
        canvas.UnlockBits(canvasData);
        // The byte copy is independent of the canvas, so the canvas can be released before
        // packing.
        canvas.Dispose();
        canvas = null;
        byte[] packed = PackThresholdRows(pixels, width, height);
        result = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
        result.SetResolution(dpiX, dpiY);
        System.Drawing.Imaging.BitmapData resultData = result.LockBits(new System.Drawing.Rectangle(0, 0, result.Width, result.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
        // This is a single block copy, so packedStride must equal the stride of the locked 1-bit
        // bitmap, which GDI+ rounds up to a multiple of 4 bytes.
        System.Runtime.InteropServices.Marshal.Copy(packed, 0, resultData.Scan0, packed.Length);
        result.UnlockBits(resultData);
        return result;
    }

    /// <summary>
    /// Input is 4 bytes per pixel in B, G, R, A order, with row length taken as pixels.Length /
    /// height, so height must be nonzero and the array must hold whole rows. Output bits go most
    /// significant first, one per pixel, set when the pixel is light.
    /// </summary>
    internal static byte[] PackThresholdRows(byte[] pixels, int width, int height) {
        int mask;
        int offset;
        byte current;
        int outIndex;
        int row;
        byte[] packed;
        int column;
        int packedStride;
        int stride = pixels.Length / height;
        offset = 0;
        outIndex = 0;
        current = 0;
        mask = 128;
        // A bit is set when blue + green + red exceeds 500 of a possible 765: 200, 200, 200 sums
        // to 600 and is set, while 160, 170, 165 sums to 495 and stays clear.
        int threshold = 500;
        // Bytes per packed row, rounded up to a multiple of 4: width 10 needs 2 bytes and pads to
        // 4, width 33 needs 5 and pads to 8.
        packedStride = (((width + 7) / 8) + 3) / 4 * 4;
        packed = new byte[packedStride * height];
        for (row = 0; row < height; row++) {
            offset = row * stride;
            outIndex = row * packedStride;
            // Each row restarts at the top bit, so no byte holds pixels from two rows; padding
            // bytes stay zero from the allocation.
            current = 0;
            mask = 128;
            for (column = 0; column < width; column++) {
                // Offsets +0, +1 and +2 are blue, green and red; alpha at +3 does not count
                // toward brightness.
                if (pixels[offset] + pixels[offset + 1] + pixels[offset + 2] > threshold) {
                    current += (byte) mask;
                }
                if (mask == 1) {
                    packed[outIndex] = current;
                    outIndex++;
                    current = 0;
                    mask = 128;
                }
                else {
                    mask >>= 1;
                }
                offset += 4;
            }
            // A width that is not a multiple of 8 leaves a partly filled byte, stored here with
            // its unused low bits zero; for width 10 the last two pixels land in the top two bits.
            if (mask != 128) {
                packed[outIndex] = current;
            }
        }
        return packed;
    }

    /// <summary>
    /// Unlike DitherToBitmap, the image is not cleared onto white here; transparency survives into
    /// the byte copy and is blended onto white per pixel inside FloydSteinbergDither. The result is
    /// a new 32-bit ARGB bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap DitherBitmap(System.Drawing.Bitmap source) {
        System.Drawing.Bitmap canvas = null;
        System.Drawing.Bitmap result;
        System.Drawing.Imaging.BitmapData canvasData;
        int height = source.Height;
        int width = source.Width;
        float dpiX = 96f;
        float dpiY = 96f;
        if (!DateConverter3.HasDefaultResolution(source)) {
            dpiX = source.HorizontalResolution;
            dpiY = source.VerticalResolution;
        }
        // Other pixel formats are drawn onto a fresh ARGB canvas; a source already in that format
        // is locked and read directly.
        if (source.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb) {
            canvas = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            canvas.SetResolution(dpiX, dpiY);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(canvas)) {
                graphics.DrawImageUnscaled(source, 0, 0);
            }
        }
        else {
            canvas = source;
        }
        canvasData = canvas.LockBits(new System.Drawing.Rectangle(0, 0, canvas.Width, canvas.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        {
            int size = canvasData.Stride * canvasData.Height;
            {
                byte[] pixels = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy(canvasData.Scan0, pixels, 0, size);
                canvas.UnlockBits(canvasData);
                // Only a canvas created here is disposed; when canvas is the caller's source it
                // must stay alive.
                if ((object) canvas != (object) source) {
                    canvas.Dispose();
                    canvas = null;
                }
                {
                    byte[] dithered = FloydSteinbergDither(pixels, width, height);
                    result = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    result.SetResolution(dpiX, dpiY);
                    {
                        System.Drawing.Imaging.BitmapData resultData = result.LockBits(new System.Drawing.Rectangle(0, 0, result.Width, result.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        System.Runtime.InteropServices.Marshal.Copy(dithered, 0, resultData.Scan0, dithered.Length);
                        result.UnlockBits(resultData);
                        return result;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works in place on pixels and returns that same array. The first pass makes every pixel
    /// opaque gray; the second scans rows left to right, top to bottom, snapping each pixel to
    /// black or white and pushing the difference onto neighbours not yet visited, so each pixel is
    /// final once the scan reaches it.
    /// </summary>
    internal static byte[] FloydSteinbergDither(byte[] pixels, int width, int height) {
        int column;
        int row;
        int stride = pixels.Length / height;
        byte[] adjusted;
        int y;
        int x;
        byte[] opaque;
        byte[] pixel;
        byte[] target;
        int[] error;
        for (y = 0; y < height; y++) {
            x = 0;
            while (x < width) {
                byte[] original = GetPixel(pixels, x, y, stride);
                // Alpha below 255 is blended onto white first, so a fully transparent pixel
                // becomes white whatever its color channels hold.
                if (original[0] < 255) {
                    opaque = BlendOnWhite(original);
                }
                else {
                    opaque = original;
                }
                // Luma weights on R, G and B, with the cast truncating: R 200, G 100, B 50 gives
                // 59.8 + 58.7 + 5.7 = 124.2, stored as 124.
                byte gray = (byte) (0.299 * opaque[1] + 0.587 * opaque[2] + 0.114 * opaque[3]);
                byte[] grayPixel = new byte[] { (byte) 255, gray, gray, gray };
                SetPixel(pixels, x, y, stride, grayPixel);
                x++;
            }
        }
        for (row = 0; row < height; row++) {
            for (column = 0; column < width; column++) {
                pixel = GetPixel(pixels, column, row, stride);
                // After the first pass all three channels are equal and later receive the same
                // error, so red alone stands for the gray level.
                byte level = pixel[1];
                byte[] black = new byte[] { (byte) 255, (byte) 0, (byte) 0, (byte) 0 };
                byte[] white = new byte[] { (byte) 255, (byte) 255, (byte) 255, (byte) 255 };
                // Levels below 128 go black; the example level 124 becomes black with an error of
                // 124.
                target = level < 128 ? black : white;
                SetPixel(pixels, column, row, stride, target);
                // The error is the signed difference per channel; a level of 200 snapped to white
                // gives -55.
                error = new int[] { pixel[1] - target[1], pixel[2] - target[2], pixel[3] - target[3]};
                // Weights 7, 3, 5 and 1 out of 16 go right, below left, below and below right;
                // edge checks drop shares that would fall outside the image, and that error is
                // lost. An error of 124 gives shares 54, 23, 38 and 7 after integer division.
                if (column + 1 < width) {
                    adjusted = AddError(GetPixel(pixels, column + 1, row, stride), 7, error);
                    SetPixel(pixels, column + 1, row, stride, adjusted);
                }
                if (row + 1 < height) {
                    if (column - 1 >= 0) {
                        adjusted = AddError(GetPixel(pixels, column - 1, row + 1, stride), 3, error);
                        SetPixel(pixels, column - 1, row + 1, stride, adjusted);
                    }
                    adjusted = AddError(GetPixel(pixels, column, row + 1, stride), 5, error);
                    SetPixel(pixels, column, row + 1, stride, adjusted);
                    if (column + 1 < width) {
                        adjusted = AddError(GetPixel(pixels, column + 1, row + 1, stride), 1, error);
                        SetPixel(pixels, column + 1, row + 1, stride, adjusted);
                    }
                }
            }
        }
        return pixels;
    }

    /// <summary>
    /// Composites a pixel over white: each channel becomes c * a + 255 * (1 - a), with a the alpha
    /// as a fraction, truncated, and the result is opaque. Alpha 0 gives 255 in every channel;
    /// alpha 255 keeps the color.
    /// </summary>
    private static byte[] BlendOnWhite(byte[] argb) {
        double alpha = ((double) argb[0]) / 255d;
        double rest = 1d - alpha;
        byte red = (byte) (argb[1] * alpha + 255d * rest);
        byte green = (byte) (argb[2] * alpha + 255d * rest);
        byte blue = (byte) (argb[3] * alpha + 255d * rest);
        return new byte[] { (byte) 255, red, green, blue};
    }

    /// <summary>
    /// Memory order is B, G, R, A at offsets 0 to 3, and the returned array reorders it to A, R, G,
    /// B. Each call allocates a new array, so changing the array does not touch pixels.
    /// </summary>
    private static byte[] GetPixel(byte[] pixels, int x, int y, int stride) {
        int offset = y * stride + x * 4;
        return new byte[] { pixels[offset + 3], pixels[offset + 2], pixels[offset + 1], pixels[offset]};
    }

    /// <summary>
    /// Inverse of GetPixel: takes A, R, G, B and writes it back in B, G, R, A memory order.
    /// </summary>
    private static void SetPixel(byte[] pixels, int x, int y, int stride, byte[] argb) {
        int offset = y * stride + x * 4;
        pixels[offset + 3] = argb[0];
        pixels[offset + 2] = argb[1];
        pixels[offset + 1] = argb[2];
        pixels[offset] = argb[3];
    }

    /// <summary>
    /// Alpha is kept; error holds the R, G and B differences in that order.
    /// </summary>
    private static byte[] AddError(byte[] argb, int weight, int[] error) {
        byte red = ClampAdd(argb[1], weight, error[0]);
        byte green = ClampAdd(argb[2], weight, error[1]);
        byte blue = ClampAdd(argb[3], weight, error[2]);
        return new byte[] { argb[0], red, green, blue};
    }

    private static byte ClampAdd(byte value, int weight, int error) {
        // Integer division truncates toward zero, so -55 with weight 7 adds -24 (-385 / 16), not
        // -25; the sum is then clamped to 0..255, discarding any excess.
        int sum = ((int) value) + error * weight / 16;
        if (sum < 0) {
            sum = 0;
        }
        else if (sum > 255) {
            sum = 255;
        }
        return (byte) sum;
    }
}
