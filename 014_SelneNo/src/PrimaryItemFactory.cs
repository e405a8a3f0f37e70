/// <summary>
/// A page source that returns a new WipeoutVariables entity from each GetPage call.
/// </summary>
[Label]
internal sealed class PrimaryItemFactory : IPageSource {
	
	public PrimaryItemFactory() : 
			base() {
	}
	
	public CadEntity8 GetPage() {
		return new WipeoutVariables();
	}
}
