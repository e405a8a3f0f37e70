internal sealed partial class MarqueeProperty : StyleBase
{
	internal static MarqueeProperty Create(CssStyle properties)
	{
		return new MarqueeProperty(properties);
	}

	public int GetLoopCount()
	{
		// The stored single-precision value is truncated toward zero, so 2.9 becomes 2.
		return (int)GetStyleValue(CssProperty.MarqueeLoop).ToSingle();
	}

	/// <summary>
	/// Returned as stored, without rounding.
	/// </summary>
	public float GetPlayCount()
	{
		return GetStyleValue(CssProperty.MarqueePlayCount).ToSingle();
	}
}
