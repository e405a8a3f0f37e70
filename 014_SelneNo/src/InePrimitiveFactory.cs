/// <summary>
/// Supplies a new CadAssocPersSubentManager on each call to GetPage.
/// </summary>
[Label]
internal sealed class InePrimitiveFactory : IPageSource
{
	public InePrimitiveFactory(){}
	public CadEntity8 GetPage()
	{
		return new CadAssocPersSubentManager();
	}
}
