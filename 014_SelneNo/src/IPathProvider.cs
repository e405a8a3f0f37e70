/// <summary>
/// Supplies a Transform2D style and a path object from the rendering library.
/// </summary>
internal interface IPathProvider
{
    Transform2D GetStyle();
    Aspose.Rendering.GarmenixPath GetPath();
}
