/// <summary>
/// Returns a new SectionSettingsObject as the page on every GetPage call.
/// </summary>
[Label]
internal sealed class DefaultStyleProvider : IPageSource
{
	public DefaultStyleProvider()
	{
	}

	public CadEntity8 GetPage()
	{
		return new SectionSettingsObject();
	}
}
