/// <summary>
/// Extends ISceneNode with a single Render method that takes a RasterCanvas.
/// </summary>
internal interface IRenderableEntity : ISceneNode
{
    void Render(RasterCanvas canvas);
}
