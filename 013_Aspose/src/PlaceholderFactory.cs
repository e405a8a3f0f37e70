/// <summary>
/// Calls Maintenance.Check and then returns null whatever the arguments.
/// </summary>
internal static class PlaceholderFactory
{
    public static RasterImageBase CreatePlaceholder(PaletteImage image, ImageBase source, BlockRegion region)
    {
        Maintenance.Check();
        return null;
    }
}
