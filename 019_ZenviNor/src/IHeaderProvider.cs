/// <summary>
/// Returns a header as an indexed enumerable.
/// </summary>
internal interface IHeaderProvider {

	IIndexedEnumerable GetHeader();
}
