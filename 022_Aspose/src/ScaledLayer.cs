/// <summary>
/// Passes scale, color model and layout builder straight to ScaledContainer; adds nothing.
/// </summary>
internal sealed class ScaledLayer : ScaledContainer
{
    public ScaledLayer(float scale, ColorModel colorModel, PageLayoutBuilder layoutBuilder)
        : base(scale, colorModel, layoutBuilder)
    { }
}
