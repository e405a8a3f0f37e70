/// <summary>
/// Boolean test over a single vzk item.
/// </summary>
internal interface IPredicate
{
	bool Matches(vzk item);
}
