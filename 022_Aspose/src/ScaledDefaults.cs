/// <summary>
/// ScalingRendererBase subclass whose constructor passes 3.0 to the inherited ivf method.
/// </summary>
internal sealed class ScaledDefaults : ScalingRendererBase
{
    public ScaledDefaults()
    {
        this.ivf(3.0);
    }
}
