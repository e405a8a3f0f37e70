/// <summary>
/// Supplies an array of bounded loaders.
/// </summary>
internal interface IBoundedLoaderSource {
    IBoundedLoader[] GetLoaders();
}
