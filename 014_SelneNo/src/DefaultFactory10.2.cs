/// <summary>
/// A page source whose GetPage returns a new CadBlockAlignmentObject on every call.
/// </summary>
[Label]
internal sealed class DefaultFactory10 : IPageSource
{
	public CadEntity8 GetPage()
	{
		return new CadBlockAlignmentObject();
	}
}
