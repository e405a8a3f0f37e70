/// <summary>
/// GetItems returns the FieldKind2 values supplied by EnumValues.GetEnumValues, called anew on
/// every request.
/// </summary>
internal sealed class ItemListProvider : global::IItemProvider
{
	public ItemListProvider() : base() 
	{
	}
	
	[System.Runtime.CompilerServices.SpecialName]
	public global::FieldKind2[] GetItems() 
	{
		return global::EnumValues.GetEnumValues<global::FieldKind2>();
	}
}
