/// <summary>
/// Delegates to a ContentLocator: zgz returns the locator's bzvh result, and ktd wraps its bzvg
/// result in an ItemSequence built with false.
/// </summary>
internal sealed class ProxyWrapper : TargetItem, CurrentItem
{
	private readonly ContentLocator locator;

	internal ProxyWrapper(ContentLocator contentLocator)
	{
		locator = contentLocator;
	}

	public CurrentItem zgz()
	{
		return locator.bzvh();
	}

	public Asn1Object ktd()
	{
		return new ItemSequence(locator.bzvg(), false);
	}
}
