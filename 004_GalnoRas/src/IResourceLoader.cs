/// <summary>
/// Resettable loader that loads, unloads and refreshes DrawingElement2 items.
/// </summary>
internal interface IResourceLoader
{
    void Reset();

    [MarkerAttribute2(true)]
    void Load(DrawingElement2 p0);

    [MarkerAttribute2(true)]
    void Unload(DrawingElement2 p0);

    void Refresh(DrawingElement2 p0);
}
