/// <summary>
/// A style item with a string key that can be set to a new name, and an owning string list.
/// </summary>
internal interface IKeyedObject : IStyleInfo {

	string GetKey();

	void SetKey(string newName);

	IStringList GetOwner2();
}
