internal sealed partial class TransitionStyle : StyleBase
{
	/// <summary>
	/// Each call wraps the given style in a new instance.
	/// </summary>
	internal static TransitionStyle Create(CssStyle style)
	{
		return new TransitionStyle(style);
	}

	public CssLength GetTransitionDelay()
	{
		// Delay and duration are both returned as CssLength, keyed only by the property.
		return dpqv(CssProperty.TransitionDelay);
	}

	public CssLength GetTransitionDuration()
	{
		return dpqv(CssProperty.TransitionDuration);
	}

	public PageLayout3 GetTimingFunction()
	{
		// The timing function and property are read as raw values and wrapped by their own Create
		// factories.
		return PageLayout3.Create(dpqs(CssProperty.TransitionTimingFunction));
	}

	public CategoryItem GetTransitionProperty()
	{
		return CategoryItem.Create(dpqs(CssProperty.TransitionProperty));
	}
}
