/*
 * Feeds 64-bit ARGB pixels to a 32-bit partial loader one row at a time, converting each row into
 * a single reused buffer.
 */
using SelneNo;

internal static class PixelLoaderExtensions
{
    public static void ProcessPartialRows(IPartialArgb32PixelLoader loader, Rectangle area, long[] pixels, Point start, Point end)
    {
        int[] rowPixels = new int[area.Width];
        Rectangle row = area;
        row.Height = 1;
        int offset = 0;
        // The row count comes from pixels.Length: a 10-wide area with 30 pixels gives rows Y, Y+1
        // and Y+2, and each call overwrites the same buffer.
        while (offset < pixels.Length)
        {
            Argb64PixelLoaderAdapter.Argb64ToArgb32Into(pixels, offset, rowPixels, 0, area.Width);
            loader.Process(row, rowPixels, row.Location, row.GetEndPoint());
            offset += area.Width;
            row.Y += 1;
        }
    }

    public static bool TryGetArgb64Loader(IPartialArgb32PixelLoader loader, out IPartialArgb64PixelLoader argb64Loader)
    {
        argb64Loader = loader as IPartialArgb64PixelLoader;
        return argb64Loader != null;
    }
}
