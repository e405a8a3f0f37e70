/// <summary>
/// GetTypeName returns one fixed message string on every call.
/// </summary>
internal sealed class NamedElementNameProvider : OwnerLink2
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetTypeName()
	{
		return "The method expects to be given a FileStream";
	}
}
