/// <summary>
/// Supplies a new BlockPointParameter on every GetPage call.
/// </summary>
[LabelAttribute]
internal sealed class DefaultNodeFactory : IPageSource
{
	public CadEntity8 GetPage()
	{
		return new BlockPointParameter();
	}
}
