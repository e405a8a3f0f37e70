/// <summary>
/// Matches display settings whose scaling asaf() result is at least a threshold. The threshold is
/// read once, at construction, through GetFloatValue(28) on the value.
/// </summary>
internal sealed class ThresholdFilter : NamedCodecBase
{
	private float threshold;

	public ThresholdFilter(string name, ValueBase value)
		: base(name, value)
	{
		threshold = ((LineStyleBase)value).GetFloatValue(28);
	}

	public override bool Matches(DisplaySettings tokenContext)
	{
		return tokenContext.GetScaling().asaf() >= threshold;
	}
}
