namespace SelneNo
{
    /// <summary>
    /// Takes the 64-bit ARGB pixels of an image part by part: the pixels of pixelsRectangle, row by row, from start
    /// to end.
    /// </summary>
    public interface IPartialArgb64PixelLoader : IPartialArgb32PixelLoader
    {
        void Process64(Rectangle pixelsRectangle, long[] pixels, Point start, Point end);
    }
}
