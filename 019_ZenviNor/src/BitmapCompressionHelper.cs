/*
 * Routes DXT1 pixel transfers and sizes DXT1 block data. DecodeDxt1 and EncodeDxt1 share one
 * shape. Each rejects a null pixel or data array with ArgumentNullException. For Dxt1 it passes
 * both arrays and the rectangle to an ImageRenderer3 routine, and for any other compression it
 * throws NotSupportedException.
 */
using System;

internal static class BitmapCompressionHelper {
    public static bool IsDxt1(ZenviNor.FileFormats.Bmp.BitmapCompression compression) {
        return compression == ZenviNor.FileFormats.Bmp.BitmapCompression.Dxt1;
    }

    /// <summary>
    /// Multiplies the per-axis counts from CellIndexHelper.CountBlocks by 8; for example, counts of
    /// 2 and 3 give 2 * 3 * 8 = 48, with no overflow check on the product.
    /// </summary>
    public static int ComputeBlockBits(int width, int height) {
        int blocksX = CellIndexHelper.CountBlocks(width);
        int blocksY = CellIndexHelper.CountBlocks(height);
        return blocksX * blocksY * 8;
    }

    public static void DecodeDxt1(ZenviNor.FileFormats.Bmp.BitmapCompression compression, int[] pixels, byte[] data, ZenviNor.Rectangle rectangle) {
        if (pixels == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923689671));
        }

        if (data == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923689714));
        }

        if (compression == ZenviNor.FileFormats.Bmp.BitmapCompression.Dxt1) {
            ImageRenderer3.RenderWithNullCheckA(pixels, data, rectangle);
        } else {
            // The message embeds the rejected compression value through string.Format.
            throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923689709), compression));
        }
    }

    public static void EncodeDxt1(ZenviNor.FileFormats.Bmp.BitmapCompression compression, int[] pixels, byte[] data, ZenviNor.Rectangle rectangle) {
        if (pixels == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923689220));
        }

        if (data == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923689279));
        }

        if (compression == ZenviNor.FileFormats.Bmp.BitmapCompression.Dxt1) {
            // Differs from DecodeDxt1 only in calling RenderWithNullCheckB instead of
            // RenderWithNullCheckA; the checks and arguments are the same.
            ImageRenderer3.RenderWithNullCheckB(pixels, data, rectangle);
        } else {
            throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923689709), compression));
        }
    }
}
