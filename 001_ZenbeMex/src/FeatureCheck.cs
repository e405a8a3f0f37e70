/// <summary>
/// Abstract base whose subclasses answer through IsEnabled whether their feature applies.
/// </summary>
internal abstract class FeatureCheck
{
	internal abstract bool IsEnabled();

	protected FeatureCheck()
	{
	}
}
