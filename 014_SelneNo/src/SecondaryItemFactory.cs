/// <summary>
/// A page source that returns a new CadSunStudy entity from each GetPage call.
/// </summary>
[Label]
internal sealed class SecondaryItemFactory : IPageSource {
	
	public SecondaryItemFactory() : 
			base() {
	}
	
	public CadEntity8 GetPage() {
		return new CadSunStudy();
	}
}
