/*
 * Adapts a wrapped IPartialArgb32PixelLoader, btrr, so it can receive both 32-bit and 64-bit pixel
 * rows. Process and Process64 each check whether btrr also implements IPartialArgb64PixelLoader.
 * If it does, the data goes to its Process64, widened first when it arrived as ints. If it does
 * not, the data goes to its Process, narrowed first when it arrived as longs. The static helpers
 * do the conversion, treating an int as four 8-bit channels and a long as four 16-bit channels, in
 * the same high-to-low order. Bounds and offsets pass through unchanged.
 */
using SelneNo;

internal sealed partial class PartialArgbLoaderAdapter : RowConverterBase, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
    public PartialArgbLoaderAdapter(IPartialArgb32PixelLoader source) 
        => this.btrr = source;

    public static int[] ConvertLongsToArgb32(long[] source)
    {
        var width = source.Length;
        var destination = new int[width];
        ConvertLongsToArgb32Range(source, 0, destination, 0, source.Length);
        return destination;
    }

    /// <summary>
    /// Converts length entries from source[sourceX] onward into destination starting at
    /// destinationX, and returns that same destination array.
    /// </summary>
    public static int[] ConvertLongsToArgb32Range(long[] source, int sourceX, int[] destination, int destinationX, int length)
    {
        // One scratch buffer is reused for every element, and bytes are stored from most
        // significant to least.
        byte[] extractedInt64 = new byte[8];
        for (int sourceEnd = sourceX; sourceEnd < sourceX + length; sourceEnd++)
        {
            long sourceColorInt64 = source[sourceEnd];
            int extractedOctetsCount = 0;
            extractedInt64[extractedOctetsCount++] = (byte)(sourceColorInt64 >> 56);
            extractedInt64[extractedOctetsCount++] = (byte)(sourceColorInt64 >> 48);
            extractedInt64[extractedOctetsCount++] = (byte)(sourceColorInt64 >> 40);
            extractedInt64[extractedOctetsCount++] = (byte)(sourceColorInt64 >> 32);
            extractedInt64[extractedOctetsCount++] = (byte)(sourceColorInt64 >> 24);
            extractedInt64[extractedOctetsCount++] = (byte)(sourceColorInt64 >> 16);
            extractedInt64[extractedOctetsCount++] = (byte)(sourceColorInt64 >> 8);
            extractedInt64[extractedOctetsCount++] = (byte)sourceColorInt64;

            extractedOctetsCount = 0;
            // Each byte pair forms a 16-bit channel that is scaled to 0–255 with rounding: 0xFFFF
            // gives 255, and 0x8000 gives 128 (32768 × 255 / 65535 + 0.5 ≈ 128.002).
            byte r = (byte)(((extractedInt64[extractedOctetsCount++] << 8) + extractedInt64[extractedOctetsCount++]) * 255d / 0xffff + 0.5);
            byte g = (byte)(((extractedInt64[extractedOctetsCount++] << 8) + extractedInt64[extractedOctetsCount++]) * 255d / 0xffff + 0.5);
            byte b = (byte)(((extractedInt64[extractedOctetsCount++] << 8) + extractedInt64[extractedOctetsCount++]) * 255d / 0xffff + 0.5);
            byte a = (byte)(((extractedInt64[extractedOctetsCount++] << 8) + extractedInt64[extractedOctetsCount++]) * 255d / 0xffff + 0.5);
            destination[destinationX++] = r << 24 | g << 16 | b << 8 | a;
        }

        return destination;
    }

    public static long[] ConvertArgb32ToLongs(int[] source)
    {
        int width = source.Length;
        var destination = new long[width];
        for (int i = 0; i < width; i++)
        {
            int sourceColorInt32 = source[i];
            // Multiplying by 0x101 repeats the byte in both halves, so 0xAB becomes 0xABAB and 255
            // becomes 65535, and narrowing these values gives back the original byte exactly.
            long r = ((byte)(sourceColorInt32 >> 24)) * 0x101;
            long g = ((byte)(sourceColorInt32 >> 16)) * 0x101;
            long b = ((byte)(sourceColorInt32 >> 8)) * 0x101;
            long a = ((byte)sourceColorInt32) * 0x101;
            // A first channel of 0x8000 or more sets bit 63, which makes the long negative.
            destination[i] = r << 48 | g << 32 | b << 16 | a;
        }

        return destination;
    }

    public void Process(Rectangle destinationBounds, int[] source, Point sourceOffset, Point commonVisibleRegionSize)
    {
        bool supports64 = this.btrr is IPartialArgb64PixelLoader;
        if (supports64)
        {
            var destination = ConvertArgb32ToLongs(source);
            ((IPartialArgb64PixelLoader)this.btrr).Process64(destinationBounds, destination, sourceOffset, commonVisibleRegionSize);
        }
        else
            this.btrr.Process(destinationBounds, source, sourceOffset, commonVisibleRegionSize);
    }

    public void Process64(Rectangle bounds, long[] source, Point sourceOffset, Point commonVisiblePixelsRange)
    {
        bool supports64 = this.btrr is IPartialArgb64PixelLoader;
        if (supports64)
            ((IPartialArgb64PixelLoader)this.btrr).Process64(bounds, source, sourceOffset, commonVisiblePixelsRange);
        else
        {
            var destination = ConvertLongsToArgb32(source);
            this.btrr.Process(bounds, destination, sourceOffset, commonVisiblePixelsRange);
        }
    }
}
