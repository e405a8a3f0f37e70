/// <summary>
/// Converts a bitmap to 1 bit per pixel by comparing the sum of each pixel's blue, green and red
/// bytes against 500. Lock first gives a locked view with 3 or 4 bytes per pixel. Pack then walks
/// that view row by row, and PackRow sets one bit per pixel through a bit packer. ToBytes returns
/// tightly packed rows in which dark pixels set bits. Threshold writes stride-padded rows in which
/// bright pixels set bits into a new indexed 1bpp bitmap.
/// </summary>
internal sealed class BitmapThresholder {
    public BitmapThresholder() {
    }

    public byte[] ToBytes(System.Drawing.Bitmap bitmap) {
        using (LockedBitmap locked = Lock(bitmap)) {
            // Row length is the width rounded up to whole bytes, with no padding. For a width of
            // 10, 10/8 gives 1, plus 1 for the 2 leftover pixels, so each row is 2 bytes.
            int rowBytes = locked.GetWidth() / 8 + (locked.GetWidth() % 8 > 0 ? 1 : 0);
            return Pack(locked, rowBytes, false);
        }
    }

    public System.Drawing.Bitmap Threshold(System.Drawing.Bitmap bitmap) {
        using (LockedBitmap locked = Lock(bitmap)) {
            System.Drawing.Bitmap result = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
            result.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
            System.Drawing.Imaging.BitmapData data = result.LockBits(new System.Drawing.Rectangle(0, 0, result.Width, result.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
            // GDI+ pads each row of the target bitmap to its stride, a multiple of 4 bytes, so
            // Pack lays rows out at the stride rather than the tight width. Invert is true so that
            // bright pixels set bits.
            byte[] bits = Pack(locked, data.Stride, true);
            System.Runtime.InteropServices.Marshal.Copy(bits, 0, data.Scan0, bits.Length);
            result.UnlockBits(data);
            return result;
        }
    }

    private byte[] Pack(BitmapDataReader reader, int rowBytes, bool invert) {
        byte[] bits = new byte[rowBytes * reader.GetHeight()];
        BitPacker2 packer = new BitPacker2(bits);
        for (int row = 0; row < reader.GetHeight(); row++) {
            // Each row starts at row * rowBytes. With rowBytes 2, row 3 begins at byte 6, however
            // many bits the previous row used.
            packer.SeekTo(row * rowBytes);
            PackRow(reader, packer, row, invert);
        }

        packer.FlushPending();
        return bits;
    }

    private void PackRow(BitmapDataReader reader, BitPacker2 packer, int row, bool invert) {
        int offset;
        byte[] pixels;
        int brightness, x;
        // Bytes per pixel are inferred as stride divided by width. A 5-pixel 24bpp row has a
        // stride of 16, which gives 3. Lock redraws 24bpp images narrower than 4 pixels because
        // padding would skew this division: width 1 has stride 4 and would read as 4.
        int bytesPerPixel = reader.GetStride() / reader.GetWidth();
        offset = 0;
        pixels = reader.GetRowBytes(row);
        for (x = 0; x < reader.GetWidth(); x++) {
            brightness = 0;
            // Any other ratio leaves brightness at 0, which counts as dark.
            if (bytesPerPixel == 4 || bytesPerPixel == 3) {
                // Bytes 0 to 2 (blue, green, red) are summed; for 4-byte pixels byte 3 (alpha) is
                // skipped.
                brightness = pixels[offset] + pixels[offset + 1] + pixels[offset + 2];
                offset += bytesPerPixel;
            }

            // The sum ranges from 0 to 765. A mid grey of 128 per channel sums to 384, which is
            // below 500. It sets a bit when not inverting and leaves the bit clear when inverting.
            if (invert ? brightness > 500 : brightness < 500) {
                packer.SetBit();
            }

            packer.NextBit();
        }
    }

    /// <summary>
    /// Formats other than 32bpp ARGB or 24bpp RGB at least 4 pixels wide are redrawn into a new
    /// 32bpp ARGB copy so PackRow sees 3 or 4 bytes per pixel.
    /// </summary>
    private static LockedBitmap Lock(System.Drawing.Bitmap bitmap) {
        System.Drawing.Bitmap source = null;
        if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb && (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb || bitmap.Width < 4)) {
            source = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            source.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
            using (System.Drawing.Graphics graphics = ImageFormatDetector.CreateGraphics(source)) {
                graphics.DrawImageUnscaled(bitmap, 0, 0);
            }
        } else {
            source = bitmap;
        }

        // The flag is true only for the redrawn copy; the caller's own bitmap is passed with
        // false.
        return new LockedBitmap(source, source != bitmap && source != null);
    }
}
