/// <summary>
/// Enumeration of three kinds, Loaders, Exporters and Creators, numbered 0, 1 and 2 by default.
/// </summary>
enum ComponentKind
{
    Loaders,
    Exporters,
    Creators
}
