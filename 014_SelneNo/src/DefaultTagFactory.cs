/// <summary>
/// Returns a new CadTraceEntity, typed as CadEntity5, on every GetPage call.
/// </summary>
[Label]
internal sealed class DefaultTagFactory : IPageProvider
{
	public CadEntity5 GetPage()
	{
		return new CadTraceEntity();
	}
}
