/// <summary>
/// Concrete ArrayKeyedCache that adds only a public parameterless constructor.
/// </summary>
internal sealed class ResourceCollection : ArrayKeyedCache
{
    public ResourceCollection()
    {
    }
}
