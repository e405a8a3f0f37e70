/// <summary>
/// Gets and sets a path string.
/// </summary>
internal interface IPathHolder
{
	string GetPath();

	void SetPath(string value);
}
