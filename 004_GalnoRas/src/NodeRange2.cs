/// <summary>
/// Range with untyped start and end objects and an emptiness flag.
/// </summary>
internal interface NodeRange2
{
	object GetStart();

	object GetEnd();

	bool IsEmpty();
}
