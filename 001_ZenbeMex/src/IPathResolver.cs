/// <summary>
/// Declares three ways to get a Binding: normalizing an existing one, resolving an ItemKey2, or
/// parsing a string path.
/// </summary>
internal interface IPathResolver
{
    Binding NormalizePath(Binding binding);
    Binding ResolveSpec(ItemKey2 key);
    Binding ParsePath(string path);
}
