internal sealed class MinimumSizeRule : FormatHandler
{
	private float minimumValue;

	public MinimumSizeRule(string name, ValueCodeBase value) : base(name, value)
	{
		// The minimum is read as a float from slot 28 of the value record when the rule is built.
		minimumValue = ((TypedRecord)(object)value).GetFloat(28);
	}

	public override bool Matches(MediaQueryContext context)
	{
		// The match is inclusive, so a resolution equal to the minimum passes.
		return context.GetResolution().GetValue() >= minimumValue;
	}
}
