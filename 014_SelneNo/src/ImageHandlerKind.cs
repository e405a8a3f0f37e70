/// <summary>
/// Groups image handlers into four int categories, starting with loaders and exporters.
/// </summary>
internal enum ImageHandlerKind : int
{
    Loaders = 0,
    Exporters = 1,
    Creators = 2,
    ZaldeTorrawing = 3,
}
