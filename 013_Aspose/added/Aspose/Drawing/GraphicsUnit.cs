namespace Aspose.Drawing
{
    /// <summary>
    /// The unit of page and source coordinates (metafile page records carry these values).
    /// </summary>
    public enum GraphicsUnit
    {
        World = 0,
        Display = 1,
        Pixel = 2,
        Point = 3,
        Inch = 4,
        Document = 5,
        Millimeter = 6,
    }
}
