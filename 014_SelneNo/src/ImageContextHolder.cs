/// <summary>
/// Creates one RenderSettings at construction and hands out that same instance each time.
/// </summary>
internal sealed class ImageContextHolder
{
    private RenderSettings settings;

    public ImageContextHolder()
    {
        settings = new RenderSettings();
    }

    public RenderSettings GetWrapped()
    {
        return settings;
    }
}
