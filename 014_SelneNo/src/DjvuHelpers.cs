using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Djvu;

internal sealed class DjvuHelpers
{
    /// <summary>
    /// Creates an array.
    /// </summary>
    /// <typeparam name="T">The type.</typeparam>
    /// <param name="items">The items count.</param>
    /// <returns>Returns an array of items.</returns>
    public static T[] AllocateArray<T>(int items)
    {
        // Returns null instead of throwing when the allocation runs out of memory, so callers must
        // check for null.
        T[] result = null;
        try
        {
            T[] bytes = new T[items];
            result = bytes;
        }
        catch (OutOfMemoryException)
        {
        }

        return result;
    }

    /// <summary>
    /// Rounds the product up to a multiple of 4. For example, dlength 3 and xdpi 5 give 15, which
    /// becomes 16.
    /// </summary>
    public static int ComputeStride(int dlength, int xdpi)
    {
        return 4 * (((xdpi) * (dlength) + 3) / 4);
    }

    /// <summary>
    /// XOR with 0x00FFFFFF flips the RGB bytes and keeps alpha. For example, 0xFF102030 becomes
    /// 0xFFEFDFCF.
    /// </summary>
    public static void InvertColors(int[] pixels)
    {
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] ^= 0x00FFFFFF;// Pixel inversion
        }
    }

#region api methods

    public static DjvuRaster CreateRasterFromPage(DjvuPage page, int dstArea_width, int dstArea_height)
    {
        return CreateRaster(page, dstArea_width, dstArea_height, ColorConversion4.GetBlackArgb());
    }

    public static DjvuRaster CreateRaster(DjvuPage page, int dstArea_width, int dstArea_height, int pixelFormat)
    {
        DjvuRasterLoader page_image = new DjvuRasterLoader(page, dstArea_width, dstArea_height, pixelFormat);
        return new DjvuRaster(dstArea_width, dstArea_height, page_image);
    }

    /// <summary>
    /// Tries the parse int.
    /// </summary>
    /// <param name="value">The string value.</param>
    /// <param name="result">The result.</param>
    /// <returns>Returns boolean flag.</returns>
    public static bool TryParseInt(string value, out int result)
    {
        // Any parse failure, including null or overflow, gives false with result 0.
        try
        {
            result = Int32.Parse(value);
            return true;
        }
        catch
        {
            result = 0;
            return false;
        }
    }

    /// <summary>
    /// length must be a whole number of rows of width. A width of zero throws
    /// DivideByZeroException.
    /// </summary>
    internal static void ValidateDimensions(int length, int width)
    {
        if (length % width != 0) throw new DjvuImageException("Invalid image scale ratio");
    }

    /// <summary>
    /// The rectangle must fit inside width by length/width. For example, length 600 and width 20
    /// give height 30, so Y 25 with height 10 throws.
    /// </summary>
    internal static void ValidateDimensions(int length, int width, Rectangle outRect)
    {
        ValidateDimensions(length, width);
        if (outRect.X + outRect.Width > width)
            throw new DjvuImageException("Invalid extract operation");
        int height = length / width;
        if (outRect.Y + outRect.Height > height)
            throw new DjvuImageException("Invalid extract operation");
    }
#endregion api methods
}
