/// <summary>
/// Builds a LoadedResource from an arbitrary source object and a ResourceKey3.
/// </summary>
internal interface DocumentContext
{
    LoadedResource BuildContent(object source, ResourceKey3 key);
}
