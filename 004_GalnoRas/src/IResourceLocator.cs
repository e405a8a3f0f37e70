/// <summary>
/// Resolves a resource name to a LinkReference.
/// </summary>
internal interface IResourceLocator
{
    LinkReference Locate(string name);
}
