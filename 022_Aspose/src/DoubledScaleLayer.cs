/// <summary>
/// Scaling renderer whose scale is fixed at 2.0 when it is constructed.
/// </summary>
internal sealed class DoubledScaleLayer : ScalingRendererBase
{
	public DoubledScaleLayer()
	{
		SetScale(2.0);
	}
}
