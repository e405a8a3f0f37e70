/// <summary>
/// Creates a new CadDoubleEntity on each call.
/// </summary>
[Label]
internal sealed class LwoNodeFactory : IPageSource
{
	public LwoNodeFactory(){}
	public CadEntity8 GetPage()
	{
		return new CadDoubleEntity();
	}
}
