/// <summary>
/// Transformer provider whose GetTransformer returns a new SweptSurfaceEntity on every call.
/// </summary>
[TagAttribute]internal sealed class JlFactory : IHasTransformer
	{
		public StyledElement GetTransformer()
		{
			return new SweptSurfaceEntity();
		}
	}
