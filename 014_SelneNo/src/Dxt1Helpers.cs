/*
 * Sizes, decodes and encodes DXT1 pixel data: ComputeBufferSize gives the byte count for a width
 * and height, and DecompressDxt1 and CompressDxt1 check their buffers and then pass the bounds
 * rectangle to PixelConverter2. Any format other than Dxt1 is rejected with NotSupportedException.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Bmp;

internal static class Dxt1Helpers
{
    public static bool IsDxt1Compression(BitmapCompression bitmapCompression)
    {
        return bitmapCompression == BitmapCompression.Dxt1;
    }

    public static int ComputeBufferSize(int width, int height)
    {
        // Each block takes 8 bytes, so if GetBlockCount returns 3 for the width and 2 for the
        // height, the buffer is 3 * 2 * 8 = 48 bytes.
        var blocksX = BlockIndexing.GetBlockCount(width);
        var blocksY = BlockIndexing.GetBlockCount(height);
        return blocksX * blocksY * 8;
    }

    public static void DecompressDxt1(BitmapCompression bitmapCompression, int[] rgbBuffer, byte[] compressedPixels, Rectangle bounds)
    {
        // The null checks run before the format check, so a null buffer throws
        // ArgumentNullException even when the format is unsupported.
        if (rgbBuffer == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312540943));
        }

        if (compressedPixels == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312540930));
        }

        if ((bitmapCompression == BitmapCompression.Dxt1))
        {
            PixelConverter2.ConvertRgb(rgbBuffer, compressedPixels, bounds);
            return;
        }
        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312540953), bitmapCompression));
    }

    public static void CompressDxt1(BitmapCompression bitmapCompression, int[] rgbBuffer, byte[] compressedPixels, Rectangle bounds)
    {
        if (rgbBuffer == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312540976));
        }

        if (compressedPixels == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312540871));
        }

        if ((bitmapCompression == BitmapCompression.Dxt1))
        {
            PixelConverter2.ConvertPacked(rgbBuffer, compressedPixels, bounds);
            return;
        }
        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312540953), bitmapCompression));
    }
}
