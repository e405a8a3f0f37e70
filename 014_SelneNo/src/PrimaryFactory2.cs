/// <summary>
/// Implements IHasTransformer; each GetTransformer call returns a new DimensionEntity.
/// </summary>
[Tag]
internal sealed class PrimaryFactory2 : IHasTransformer
{
	public StyledElement GetTransformer()
	{
		return new DimensionEntity();
	}
}
