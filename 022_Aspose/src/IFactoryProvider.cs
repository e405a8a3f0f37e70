/// <summary>
/// Returns an index mapper for a given resampling filter.
/// </summary>
internal interface IFactoryProvider {
    IIndexMapper GetFactory(ResamplingFilter filter);
}
