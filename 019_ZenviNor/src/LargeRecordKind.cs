/// <summary>
/// Registered entity with id 82, whose label comes from ResourceStrings2 by a fixed key.
/// </summary>
internal sealed class LargeRecordKind : RegisteredEntity
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetId()
	{
		return 82.0;
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923451980);
	}
}
