/// <summary>
/// Both Create overloads only run Maintenance.Check and return null, ignoring the image, target and
/// options passed in.
/// </summary>
internal static class StubFactory
{
    public static ImageResult Create( RasterImageBase image, ImageBase target, TileOptions options, ExecutionOptions2 execution )
    {
        Maintenance.Check();
        return null;
    }
    public static ImageResult Create( RasterImageBase image, TileOptions options, ExecutionOptions2 execution )
    {
        Maintenance.Check();
        return null;
    }
}
