/// <summary>
/// Returns a new CadObjectBase as the transformer on each call.
/// </summary>
[Tag]
internal sealed class GkbEntityFactory : IHasTransformer
{
	public StyledElement GetTransformer()
	{
		return new CadObjectBase();
	}
}
