/// <summary>
/// Holds a style together with values associated with it.
/// </summary>
internal sealed class StyleHolder
{
	internal ZenbeMex.Style Style;
	/// <summary>
	/// The values are untyped; readers must cast them to the expected type.
	/// </summary>
	internal object FirstValue;
	internal object SecondValue;
	internal object ThirdValue;

	internal StyleHolder(ZenbeMex.Style style)
	{
		Style = style;
	}
}
