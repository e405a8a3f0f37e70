/// <summary>
/// Versioned, text-serializable item with an equality flag and a CssLength2 key.
/// </summary>
internal interface IIdentityItem : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>
{
	bool IsEqual();

	CssLength2 Key();
}
