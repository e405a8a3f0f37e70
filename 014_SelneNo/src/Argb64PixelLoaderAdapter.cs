internal sealed partial class Argb64PixelLoaderAdapter : PixelConverter2, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader
{
    /// <summary>
    /// Process and Process64 test the wrapped loader for 64-bit support on every call. Either entry
    /// point therefore works whichever pixel width the wrapped loader accepts.
    /// </summary>
    public Argb64PixelLoaderAdapter(SelneNo.IPartialArgb32PixelLoader loader)
    {
        this.pixelLoader = loader;
    }

    /// <summary>
    /// Allocates an output of the same length and narrows every element into it; an empty input
    /// gives an empty array.
    /// </summary>
    public static int[] Argb64ToArgb32(long[] src)
    {
        int[] dst = new int[src.Length];
        Argb64ToArgb32Into(src, 0, dst, 0, src.Length);
        return dst;
    }

    /// <summary>
    /// Narrows length values, starting at src[srcStart], into dst starting at dstStart, and returns
    /// dst. Each 64-bit value is split into eight bytes, most significant first. Each big-endian
    /// byte pair is rebuilt into a 16-bit channel and divided by 257 with rounding.
    /// </summary>
    public static int[] Argb64ToArgb32Into(long[] src, int srcStart, int[] dst, int dstStart, int length)
    {
        // One scratch buffer is reused for every element in the call.
        byte[] bytes8 = new byte[8];
        for (int i = srcStart; i < srcStart + length; i++)
        {
            long val64 = src[i];
            int bi = 0;
            bytes8[bi++] = (byte)(val64 >> 56);
            bytes8[bi++] = (byte)(val64 >> 48);
            bytes8[bi++] = (byte)(val64 >> 40);
            bytes8[bi++] = (byte)(val64 >> 32);
            bytes8[bi++] = (byte)(val64 >> 24);
            bytes8[bi++] = (byte)(val64 >> 16);
            bytes8[bi++] = (byte)(val64 >> 8);
            bytes8[bi] = (byte)val64;

            bi = 0;
            const double scale = 1d / 257;
            // Example: 0xFFFF / 257 = 255 exactly, and 0x8080 = 32896 / 257 = 128. Values widened
            // by Argb32ToArgb64 therefore come back unchanged. 0x00FF gives 0.99 + 0.5, which
            // truncates to 1.
            byte a = (byte)(((bytes8[bi++] << 8) + bytes8[bi++]) * scale + 0.5);
            byte r = (byte)(((bytes8[bi++] << 8) + bytes8[bi++]) * scale + 0.5);
            byte g = (byte)(((bytes8[bi++] << 8) + bytes8[bi++]) * scale + 0.5);
            byte b = (byte)(((bytes8[bi++] << 8) + bytes8[bi++]) * scale + 0.5);
            // The value is assembled in a long and then cast, so an alpha of 128 or more sets the
            // sign bit of the int result.
            long val32 = ((long)a << 24) + ((long)r << 16) + ((long)g << 8) + b;
            dst[dstStart++] = (int)(val32);
        }

        return dst;
    }

    public static long[] Argb32ToArgb64(int[] src)
    {
        int len = src.Length;
        long[] dst = new long[len];
        for (int i = 0; i < len; i++)
        {
            int val32 = src[i];
            // Multiplying by 257 repeats the byte in both halves of the 16-bit channel: 0x80
            // becomes 0x8080, which Argb64ToArgb32Into maps back to 0x80.
            long a = ((byte)(val32 >> 24)) * 257;
            long r = ((byte)(val32 >> 16)) * 257;
            long g = ((byte)(val32 >> 8)) * 257;
            long b = ((byte)val32) * 257;
            // Alpha occupies bits 48-63, red 32-47, green 16-31 and blue 0-15. The fields do not
            // overlap, so the additions act as bitwise ORs.
            dst[i] = (a << 48) + (r << 32) + (g << 16) + b;
        }

        return dst;
    }

    public void Process(SelneNo.Rectangle rect, int[] pixels, SelneNo.Point srcOffset, SelneNo.Point dstOffset)
    {
        // A 64-bit-capable loader receives the pixels widened through Process64; otherwise the
        // 32-bit array is passed on as is.
        if (this.pixelLoader is SelneNo.IPartialArgb64PixelLoader)
        {
            long[] pixels64 = Argb32ToArgb64(pixels);
            ((SelneNo.IPartialArgb64PixelLoader)this.pixelLoader).Process64(rect, pixels64, srcOffset, dstOffset);
        }
        else
        {
            this.pixelLoader.Process(rect, pixels, srcOffset, dstOffset);
        }
    }

    public void Process64(SelneNo.Rectangle rect, long[] pixels, SelneNo.Point srcOffset, SelneNo.Point dstOffset)
    {
        if (this.pixelLoader is SelneNo.IPartialArgb64PixelLoader)
        {
            ((SelneNo.IPartialArgb64PixelLoader)this.pixelLoader).Process64(rect, pixels, srcOffset, dstOffset);
        }
        else
        {
            // The wrapped loader accepts only 32-bit pixels, so each 16-bit channel is scaled to 8
            // bits with rounding and its low-order precision is lost.
            int[] pixels32 = Argb64ToArgb32(pixels);
            this.pixelLoader.Process(rect, pixels32, srcOffset, dstOffset);
        }
    }
}
