/// <summary>
/// A nonzero type code needs an equal margin level, and a zero code needs a level above zero.
/// </summary>
internal sealed class ThresholdMatcher : TypedObjectBase
{
	public override bool Matches(RenderOptions4 options)
	{
		if (GetTypeCode() != 0)
		{
			return options.GetMargins().GetLevel() == GetTypeCode();
		}
		return options.GetMargins().GetLevel() > GetTypeCode();
	}
}
