/// <summary>
/// Color layer that keeps one color as a single packed ARGB integer.
/// </summary>
internal sealed class ArgbColorSource : ColorLayerBase
{
    private int argb;

    public ArgbColorSource(Aspose.PSD.Color color)
    {
        argb = color.ToArgb();
    }

    public ArgbColorSource(int argb)
    {
        this.argb = argb;
    }
}
