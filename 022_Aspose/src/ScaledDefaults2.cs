/// <summary>
/// Scaling renderer that calls ivf with 2.0 after the base constructor runs.
/// </summary>
internal sealed class ScaledDefaults2 : ScalingRendererBase
{
	public ScaledDefaults2(): base()
	{
		ivf(2.0);
	}
}
