/// <summary>
/// Holds three integers; CopyFrom overwrites all three with another instance's values.
/// </summary>
internal sealed class IDocumentOwner
{
	internal int firstValue;

	internal int secondValue;

	internal int thirdValue;

	internal void CopyFrom(IDocumentOwner other)
	{
		firstValue = other.firstValue;
		secondValue = other.secondValue;
		thirdValue = other.thirdValue;
	}
}
