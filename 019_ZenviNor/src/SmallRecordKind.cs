/// <summary>
/// Registered entity with id 81, whose label comes from ResourceStrings2 by a fixed key.
/// </summary>
internal sealed class SmallRecordKind : RegisteredEntity
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetId()
	{
		return 81.0;
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923451962);
	}
}
