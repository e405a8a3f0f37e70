/// <summary>
/// A factory of resources.
/// </summary>
internal sealed class ResourceFactory2 : IResourceResolver
{
    /// <summary>
    /// The private constructor leaves Instance as the only way to obtain this resolver, and since
    /// it holds no state, one shared instance serves all callers.
    /// </summary>
    private ResourceFactory2()
    {
    }

    public static readonly IResourceResolver Instance = new ResourceFactory2();

    public string GetResource(string extension)
    {
        return FormatNameResolver.ResolveFormat(extension);
    }

    public GalnoRas.Viewer.Results.Resource GetResource(string extension, bool embedded)
    {
        return new GalnoRas.Viewer.Results.Resource(FormatNameResolver.ResolveFormat(extension), embedded);
    }

    /// <summary>
    /// Resolves through the file type's Extension, giving the same format as the string overload
    /// would for that extension.
    /// </summary>
    public GalnoRas.Viewer.Results.Resource GetResource(GalnoRas.Viewer.FileType type, bool embedded)
    {
        return new GalnoRas.Viewer.Results.Resource(FormatNameResolver.ResolveFormat(type.Extension), embedded);
    }

    /// <summary>
    /// Uses the page-aware resolution of name and index instead of an extension.
    /// </summary>
    public GalnoRas.Viewer.Results.Resource GetResource(string name, int index, bool embedded)
    {
        return new GalnoRas.Viewer.Results.Resource(FormatNameResolver.ResolveFormatForPage(name, index), embedded);
    }
}
