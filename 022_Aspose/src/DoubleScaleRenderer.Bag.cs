/// <summary>
/// Calls ivf with 2.0 in its constructor and adds nothing else.
/// </summary>
internal sealed class DoubleScaleRenderer : ScalingRendererBase
{
	public DoubleScaleRenderer()
	{
		ivf(2d);
	}
}
