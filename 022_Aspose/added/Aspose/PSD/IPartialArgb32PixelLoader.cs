namespace Aspose.PSD
{
    /// <summary>
    /// Takes the ARGB32 pixels of an image part as they are loaded.
    /// </summary>
    public interface IPartialArgb32PixelLoader
    {
        /// <summary>
        /// Processes the pixels of the rectangle, from start up to end.
        /// </summary>
        void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end);
    }
}
