/// <summary>
/// Named locator that tests whether it matches the given render options.
/// </summary>
internal interface IResourceLocator
{
    string GetName();

    bool Matches(RenderOptions4 options);
}
