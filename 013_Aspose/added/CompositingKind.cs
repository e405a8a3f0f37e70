/// <summary>
/// How drawn pixels are combined with the pixels below.
/// </summary>
internal enum CompositingKind
{
    SourceOver,
    SourceCopy,
}
