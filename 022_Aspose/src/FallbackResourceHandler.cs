/// <summary>
/// Resource handler adding nothing to ResourceHandlerBase beyond a parameterless constructor.
/// </summary>
internal sealed class FallbackResourceHandler : ResourceHandlerBase
{
	public FallbackResourceHandler()
	{
	}
}
