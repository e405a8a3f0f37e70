/// <summary>
/// Holds four mutable image settings: an enabled flag, a scale, an IImageExporter and a
/// DocumentSource2. Each one is exposed as an overloaded getter and setter method pair without
/// validation, so the values stay false, 0 and null until they are set.
/// </summary>
internal sealed class ImageState
{
    private bool enabled;
    private double scale;
    private IImageExporter palette;
    private DocumentSource2 filter;

    public bool Enabled()
    {
        return enabled;
    }

    public void Enabled(bool value)
    {
        enabled = value;
    }

    public double Scale()
    {
        return scale;
    }

    public void Scale(double value)
    {
        scale = value;
    }

    public IImageExporter Palette()
    {
        return palette;
    }

    public void Palette(IImageExporter value)
    {
        palette = value;
    }

    public DocumentSource2 Filter()
    {
        return filter;
    }

    public void Filter(DocumentSource2 value)
    {
        filter = value;
    }
}
