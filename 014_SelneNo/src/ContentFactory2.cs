/// <summary>
/// Page provider whose GetPage returns a new CadPolyline2 on each call.
/// </summary>
[Label]
internal sealed class ContentFactory2 : IPageProvider
{
	public CadEntity5 GetPage()
	{
		return new CadPolyline2();
	}
}
