/// <summary>
/// A single GetFilters method that maps one source argument to an array result.
/// </summary>
internal interface IEntryProvider {
    mr[] GetFilters(clt source);
}
