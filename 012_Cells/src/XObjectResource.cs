/// <summary>
/// NameTableBuilder whose Kind() always reports Kind3.XObject.
/// </summary>
internal class XObjectResource : NameTableBuilder
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override Kind3 Kind()
	{
		return Kind3.XObject;
	}
}
