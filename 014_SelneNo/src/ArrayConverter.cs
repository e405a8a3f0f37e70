/*
 * Sits in front of a pixel loader and converts between 32-bit and 64-bit packed pixels as needed.
 * Process and Process64 pass pixels through unchanged when the wrapped loader takes that width,
 * and otherwise convert them with the static helpers. Narrowing scales each 16-bit channel to 8
 * bits with rounding, and widening multiplies each 8-bit channel by 257. Channel positions keep
 * their order, with the highest field staying highest.
 */
using System;

internal sealed partial class ArrayConverter : PixelRowConverter3, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader
{
    public ArrayConverter(SelneNo.IPartialArgb32PixelLoader pixelLoader)
    {
        this.pixelLoader = pixelLoader;
    }

    public static int[] ToInt32Array(long[] srcPixels)
    {
        int[] destPixels = new int[srcPixels.Length];
        CopyArgb64ToArgb32(srcPixels, 0, destPixels, 0, srcPixels.Length);
        return destPixels;
    }

    /// <summary>
    /// Converts length pixels starting at srcOffset into destPixels starting at destOffset, and
    /// returns destPixels itself. Each long is split into bytes, most significant first, so each
    /// pair of buf bytes holds one 16-bit channel.
    /// </summary>
    public static int[] CopyArgb64ToArgb32(long[] srcPixels, int srcOffset, int[] destPixels, int destOffset, int length)
    {
        byte[] buf = new byte[8];
        int i = srcOffset;
        while (i < srcOffset + length)
        {
            long pixel = srcPixels[i];
            int pos = 0;
            buf[pos++] = (byte)(pixel >> 56);
            buf[pos++] = (byte)(pixel >> 48);
            buf[pos++] = (byte)(pixel >> 40);
            buf[pos++] = (byte)(pixel >> 32);
            buf[pos++] = (byte)(pixel >> 24);
            buf[pos++] = (byte)(pixel >> 16);
            buf[pos++] = (byte)(pixel >> 8);
            buf[pos++] = (byte)pixel;

            pos = 0;
            // Scaling by 255/65535 and adding 0.5 rounds the value. 0xFFFF gives 255, and 0x8080
            // gives 128.0 + 0.5, which truncates to 128.
            byte r = (byte)(((buf[pos++] << 8) + buf[pos++]) * (255.0 / 65535) + 0.5);
            byte g = (byte)(((buf[pos++] << 8) + buf[pos++]) * (255.0 / 65535) + 0.5);
            byte b = (byte)(((buf[pos++] << 8) + buf[pos++]) * (255.0 / 65535) + 0.5);
            byte a = (byte)(((buf[pos++] << 8) + buf[pos++]) * (255.0 / 65535) + 0.5);
            destPixels[destOffset++] = r << 24 | g << 16 | b << 8 | a;
            i++;
        }

        return destPixels;
    }

    public static long[] ToArgb64Array(int[] srcPixels)
    {
        int count = srcPixels.Length;
        long[] destPixels = new long[count];
        for (int i = 0; i < count; i++)
        {
            Int32 pixel = srcPixels[i];
            // Multiplying by 257 copies the byte into both halves, so 0x80 becomes 0x8080, which
            // the narrowing path maps back to 0x80.
            Int64 r = (byte)(pixel >> 24) * 257;
            Int64 g = (byte)(pixel >> 16) * 257;
            Int64 b = (byte)(pixel >> 8) * 257;
            Int64 a = (byte)(pixel) * 257;
            destPixels[i] = (r << 48) | (g << 32) | (b << 16) | a;
        }

        return destPixels;
    }

    public void Process(SelneNo.Rectangle rect, int[] srcPixels, SelneNo.Point dest, SelneNo.Point imageDest)
    {
        if (pixelLoader is SelneNo.IPartialArgb64PixelLoader)
        {
            long[] longPixels = ToArgb64Array(srcPixels);
            ((SelneNo.IPartialArgb64PixelLoader)this.pixelLoader).Process64(rect, longPixels, dest, imageDest);
        }
        else
        {
            pixelLoader.Process(rect, srcPixels, dest, imageDest);
        }
    }

    public void Process64(SelneNo.Rectangle rect, long[] srcPixels, SelneNo.Point dest, SelneNo.Point imageDest)
    {
        if (pixelLoader is SelneNo.IPartialArgb64PixelLoader)
        {
            ((SelneNo.IPartialArgb64PixelLoader)this.pixelLoader).Process64(rect, srcPixels, dest, imageDest);
        }
        else
        {
            int[] pixels = ToInt32Array(srcPixels);
            pixelLoader.Process(rect, pixels, dest, imageDest);
        }
    }
}
