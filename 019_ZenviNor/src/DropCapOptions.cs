/// <summary>
/// Class that represents the drop initial style options
/// </summary>
internal sealed partial class DropCapOptions : StyleBase
{
	/// <summary>
	/// Creates the options for the specified style
	/// </summary>
	/// <param name="style">The style.</param>
	/// <returns>The created options.</returns>
	internal static DropCapOptions Create(CssStyle style)
	{
		return new DropCapOptions(style);
	}

	/// <summary>
	/// DropInitialValue link
	/// </summary>
	public SimpleAttribute GetInitialValue() => SimpleAttribute.Create(GetLink(CssProperty.DropInitialValue));

	/// <summary>
	/// DropInitialSize link
	/// </summary>
	public StateHolder2 GetInitialSize() => StateHolder2.Create(GetLink(CssProperty.DropInitialSize));

	/// <summary>
	/// DropInitialBeforeAlign link
	/// </summary>
	public ProviderResult GetBeforeAlign() => ProviderResult.Create(GetLink(CssProperty.DropInitialBeforeAlign));

	/// <summary>
	/// DropInitialAfterAdjust link
	/// </summary>
	public ImageSourceHolder GetAfterAdjust() => ImageSourceHolder.Create(GetLink(CssProperty.DropInitialAfterAdjust));

	/// <summary>
	/// DropInitialBeforeAdjust link
	/// </summary>
	public ValueSelector GetBeforeAdjust() => ValueSelector.Create(GetLink(CssProperty.DropInitialBeforeAdjust));
}
