/// <summary>
/// Declares looking up a name by int index and testing whether a given name is present.
/// </summary>
internal interface INameResolver
{
	string GetName(int index);
	bool HasName(string name);
}
