/// <summary>
/// Returns the child resource entries as an array.
/// </summary>
internal interface IChildProvider2 {

	ResourceEntry2[] GetChildren();
}
