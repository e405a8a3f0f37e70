/// <summary>
/// Property bag whose name is a fixed string taken from the resource table.
/// </summary>
internal class LabelProvider : PropertyBag
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetName()
	{
		return ResourceStrings2.GetString(-923310864);
	}
}
