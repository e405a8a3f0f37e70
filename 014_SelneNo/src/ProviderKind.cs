/// <summary>
/// Sorts providers into six int categories, from loaders to renderers.
/// </summary>
internal enum ProviderKind : int
{
    Loaders = 0,
    Exporters = 1,
    Writers = 2,
    CadEntityExporters = 3,
    ImageSizeEstimators = 4,
    Renderers = 5,
}
