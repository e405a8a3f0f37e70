namespace Aspose.PSD
{
    /// <summary>
    /// Loads the ARGB pixels of a rectangle, handing them to a partial loader piece by piece.
    /// </summary>
    public interface IRasterImageArgb32PixelLoader
    {
        void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader);
    }
}
