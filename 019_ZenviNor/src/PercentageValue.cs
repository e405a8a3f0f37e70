/// <summary>
/// Turns a coded style value into a percentage length. Five specific primitives map to 0, 50 or 100
/// percent by reference identity. Any other block is converted through CssLength.FromValue.
/// </summary>
internal sealed class PercentageValue : TypedWrapper
{
	private readonly WeightedOwner value;

	private PercentageValue(CodedValue block)
		: base(block)
	{
		// The casts to object make these identity tests, bypassing any overloaded equality
		// operator.
		if ((object)block == StyleCatalog.Primitives2.fjtm || (object)block == StyleCatalog.Primitives2.fjsx)
		{
			value = new WeightedOwner(0f, CssUnit.Percent);
			return;
		}
		if ((object)block == StyleCatalog.Primitives2.fjsz)
		{
			value = new WeightedOwner(50f, CssUnit.Percent);
			return;
		}
		if ((object)block == StyleCatalog.Primitives2.fjtb || (object)block == StyleCatalog.Primitives2.fjtn)
		{
			value = new WeightedOwner(100f, CssUnit.Percent);
			return;
		}
		value = CssLength.FromValue((UnsupportedRecordBase)(object)block);
	}

	internal static PercentageValue Create(CodedValue block)
	{
		return new PercentageValue(block);
	}

	public WeightedOwner GetValue()
	{
		return value;
	}
}
