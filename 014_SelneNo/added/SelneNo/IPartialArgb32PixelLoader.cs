namespace SelneNo
{
    /// <summary>
    /// Takes the 32-bit ARGB pixels of an image part by part: the pixels of pixelsRectangle, row by row, from start
    /// to end.
    /// </summary>
    public interface IPartialArgb32PixelLoader
    {
        void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end);
    }
}
