/// <summary>
/// Holds filter stages and a color map through plain getters and setters; the second constructor
/// passes its source to the base.
/// </summary>
internal sealed class FilterChain : ProcessorBase
{
	public FilterStage[] GetStages()
	{
		return kxz;
	}

	public void SetStages(FilterStage[] nValue)
	{
		kxz = nValue;
	}

	public ColorMap GetColorMap()
	{
		return kya;
	}

	public void SetColorMap(ColorMap nValue)
	{
		kya = nValue;
	}

	public FilterChain()
	{
	}

	public FilterChain(ProcessorBase from)
		: base(from)
	{
	}
}
