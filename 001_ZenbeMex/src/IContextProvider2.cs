/// <summary>
/// Single parameterless method that returns a doq value.
/// </summary>
internal interface IContextProvider2
{
	doq GetContext();
}
