/// <summary>
/// Named resource entry with a hidden flag, content node, parent entry, path, full name and kind.
/// </summary>
internal interface IResourceEntry
{
	string GetName();

	bool IsHidden();

	void SetHidden(bool value);

	BaseNode GetContent();

	IResourceEntry GetParentEntry();

	string GetPath();

	string GetFullName();

	IStringList2 GetKind();
}
