/// <summary>
/// Stores ARGB pixels of a rectangle, given as rows of the rectangle's width.
/// </summary>
internal interface IArgbPixelSaver
{
    void SaveArgb32Pixels(Aspose.PSD.Rectangle rectangle, int[] pixels);
}
