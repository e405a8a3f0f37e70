/// <summary>
/// Wraps a content locator, exposing its current item and, as its identity, an operand sequence
/// built from the locator's operands.
/// </summary>
internal sealed class ProviderAdapter : SerializableBase
{
	readonly ContentLocator _locator;

	public ProviderAdapter(ContentLocator locator)
	{
		_locator = locator;
	}

	public CurrentItem GetSnapshot()
	{
		return _locator.GetCurrentItem();
	}

	public override Asn1Object GetIdentity()
	{
		return new OperandSequence(_locator.GetOperands());
	}
}
