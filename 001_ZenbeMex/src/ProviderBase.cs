/// <summary>
/// Abstract contract for emptiness, int arrays by index, width and height; Evaluate returns
/// default(EntryKind) unless a subclass overrides it.
/// </summary>
internal abstract class ProviderBase : ValueProvider
{
	internal abstract bool IsEmpty();

	internal abstract int[] this[int index]
	{
		get;
	}

	internal abstract int ComputeWidth();

	internal abstract int ComputeHeight();

	internal override EntryKind Evaluate()
	{
		return default(EntryKind);
	}
}
