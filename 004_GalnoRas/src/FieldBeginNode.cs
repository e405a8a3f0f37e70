/// <summary>
/// Styled change with a name that also exposes a field code string.
/// </summary>
internal interface FieldBeginNode : IStyledChange, INameHolder
{
	[System.Runtime.CompilerServices.SpecialName]
	string GetFieldCode();
}
