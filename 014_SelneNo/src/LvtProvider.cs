/// <summary>
/// Provider whose GetTransformer returns a fresh DimensionEntity2 on each call.
/// </summary>
[TagAttribute]
internal sealed class LvtProvider : IHasTransformer
{
	public StyledElement GetTransformer()
	{
		return new DimensionEntity2();
	}
}
