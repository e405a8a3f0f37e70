/// <summary>
/// Entity group exposing its members, parent and lock state, with attribute-holding and
/// binary-serialization roles.
/// </summary>
internal interface IEntityGroup : IAttributeHolder, IBinarySerializable
{
	ItemKey GetMembers();

	CardinalityKind GetParent();

	bool GetIsLocked();
}
