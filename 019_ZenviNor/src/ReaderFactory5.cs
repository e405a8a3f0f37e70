/// <summary>
/// Matches only ObjectSceneState elements, reports the Svg format, and returns a new
/// ElementFactory4 on every GetOwner call.
/// </summary>
internal sealed class ReaderFactory5 : ICadMatchable, IDataProvider
{
    public ImageFormat5 GetFormat()
    {
        return
            ImageFormat5.Svg;
    }

    public bool Accepts(ImageBase element)
    {
        return element is ObjectSceneState;
    }

    public IEntityFactory2 GetOwner()
    {
        return new ElementFactory4();
    }
}
