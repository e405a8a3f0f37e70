/// <summary>
/// Single parameterless method that returns a description string.
/// </summary>
internal interface IDescriptor
{
	string GetDescription();
}
