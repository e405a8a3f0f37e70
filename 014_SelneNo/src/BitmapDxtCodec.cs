using System;
using SelneNo;
using SelneNo.FileFormats.Bmp;

/// <summary>
/// Dxt decoder helper.
/// </summary>
internal static class BitmapDxtCodec
{
    /// <summary>
    /// Determines whether the specified compression is DXT1.
    /// </summary>
    /// <param name="compression">The compression.</param>
    /// <returns>Is dxt encoded</returns>
    public static bool IsDxt1(SelneNo.FileFormats.Bmp.BitmapCompression compression)
    {
        return compression == BitmapCompression.Dxt1;
    }

    /// <summary>
    /// Calculates the size of the DXT1 encoded data.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <returns>The encoded data size.</returns>
    public static int GetDxtSize(int width, int height)
    {
        int blocksX = GridIndexHelper.CountToBlocks(width);
        int blocksY = GridIndexHelper.CountToBlocks(height);
        return blocksX * blocksY * 8;
    }

    /// <summary>
    /// Decodes the Dxt encoded image.
    /// </summary>
    /// <param name="compression">The compression.</param>
    /// <param name="pixels">The pixels.</param>
    /// <param name="data">The compressed data.</param>
    /// <param name="rectangle">The rectangle.</param>
    public static void DecodeDxt1(SelneNo.FileFormats.Bmp.BitmapCompression compression, int[] pixels, byte[] data, Rectangle rectangle)
    {
        if (pixels == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522916545));
        }
        if (data == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522916554));
        }
        if (compression == BitmapCompression.Dxt1)
        {
            PixelBufferConverter.CopyInt32ToBytes(pixels, data, rectangle); 
            return;
        }
        throw new System.NotSupportedException(String.Format(StringTable.GetString(1522916543), compression));
    }

    /// <summary>
    /// Encodes the image to DXT encoding.
    /// </summary>
    /// <param name="compression">The compression.</param>
    /// <param name="pixels">The pixels.</param>
    /// <param name="data">The compressed data.</param>
    /// <param name="rectangle">The rectangle.</param>
    public static void EncodeDxt1(SelneNo.FileFormats.Bmp.BitmapCompression compression, int[] pixels, byte[] data, Rectangle rectangle)
    {
        if (pixels == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522916484));
        }
        if (data == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522916489));
        }
        if (compression == BitmapCompression.Dxt1)
        {
            PixelBufferConverter.CopyInt32ToBytesAlternate(pixels, data, rectangle); 
            return;
        }
        throw new System.NotSupportedException(String.Format(StringTable.GetString(1522916543), compression));
    }
}
