/// <summary>
/// Both CreateStub overloads call AppInitializer.d() and then always return null, leaving every
/// argument unused.
/// </summary>
internal static class StubFactory
{
    public static RenderResult CreateStub(ColorSpace3 colorSpace, IImageData imageData, RenderMode renderMode, FloatPoint point)
    {
        AppInitializer.d();
        return null;
    }

    public static RenderResult CreateStub(ColorSpace3 colorSpace, RenderMode renderMode, FloatPoint point)
    {
        AppInitializer.d();
        return null;
    }
}
