/// <summary>
/// Implements access to the computed values of the transition properties.
/// </summary>
internal sealed class TransitionStyle : StyleResolverBase
{
	private TransitionStyle(ComputedStyle style)
		: base(style)
	{
	}

	/// <summary>
	/// Factory over the private constructor; each call returns a new wrapper around the given
	/// computed style.
	/// </summary>
	internal static TransitionStyle Create(ComputedStyle style)
	{
		return new TransitionStyle(style);
	}

	/// <summary>
	/// Delay and duration both come from GetFont with their property keys and are returned as
	/// CssLength.
	/// </summary>
	public CssLength GetDelay()
	{
		return GetFont(CssProperty2.TransitionDelay);
	}

	public CssLength GetDuration()
	{
		return GetFont(CssProperty2.TransitionDuration);
	}

	/// <summary>
	/// The timing function and transition property wrap the raw value from GetPropertyValue in
	/// their own holder types.
	/// </summary>
	public TimingFunctionHolder GetTimingFunction()
	{
		return TimingFunctionHolder.Create(GetPropertyValue(CssProperty2.TransitionTimingFunction));
	}

	public KeywordValueInfo GetTransitionProperty()
	{
		return KeywordValueInfo.Create(GetPropertyValue(CssProperty2.TransitionProperty));
	}
}
