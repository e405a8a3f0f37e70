/// <summary>
/// Wraps an AlgorithmIdentifier3 and forwards each getter through its GetAlgorithm() result,
/// exposing the primary and secondary keys, the default style and the wrapped object itself.
/// </summary>
internal sealed class ContextAccessor
{
	public ContextAccessor(AlgorithmIdentifier3 calendarInfo)
	{
		this.calendarInfo = calendarInfo;
	}

	public AlternateKey GetPrimaryOptions()
	{
		return this.calendarInfo.GetAlgorithm().GetPrimary();
	}

	public AlternateKey GetSecondaryOptions()
	{
		return this.calendarInfo.GetAlgorithm().GetSecondary();
	}

	public BigNumber2 GetDefaultStyle()
	{
		return this.calendarInfo.GetAlgorithm().GetStyles().GetDefault();
	}

	public AlgorithmIdentifier3 GetContext()
	{
		return this.calendarInfo;
	}

	private readonly AlgorithmIdentifier3 calendarInfo;
}
