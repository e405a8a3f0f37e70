/// <summary>
/// Supplies a fresh DimensionObject as the transformer on every call.
/// </summary>
[Tag]
internal sealed class DefaultStyleFactory : IHasTransformer
{
	public StyledElement GetTransformer()
	{
		return new DimensionObject();
	}
}
