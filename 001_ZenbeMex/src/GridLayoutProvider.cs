/// <summary>
/// A layout provider with fixed base settings whose renderer is a Base64Codec bound to this
/// provider.
/// </summary>
internal sealed class GridLayoutProvider : LayoutProviderBase
{
	internal GridLayoutProvider() : base(1373, 14, 32, 32, 32)
	{
	}

	internal override BitRotator CreateRenderer()
	{
		return new Base64Codec(this);
	}
}
