/// <summary>
/// Supplies a resource name and a reference string.
/// </summary>
internal interface IColorSpaceProvider
{
	string ResourceName();

	string ReferenceString();
}
