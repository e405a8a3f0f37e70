/*
 * Returns a new Face3DEntity from each GetTransformer call.
 */
#pragma warning disable

[TagAttribute]
sealed class DefaultProductProvider : IHasTransformer
	{
	public StyledElement GetTransformer()
		{
		return new Face3DEntity();
		}
	}
