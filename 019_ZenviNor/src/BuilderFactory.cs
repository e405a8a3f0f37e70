/// <summary>
/// Returns null for any canvas, so callers never get a transformer.
/// </summary>
internal static class BuilderFactory
{
	public static ITransformer CreateNullBuilder(BaseLayer canvas)
	{
		return null;
	}
}
