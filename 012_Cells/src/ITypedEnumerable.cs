/// <summary>
/// Generic enumerable whose GetEnumerator returns an ITypedEnumerator of the same T.
/// </summary>
internal interface ITypedEnumerable<T> : IEnumerableBase
{
    ITypedEnumerator<T> GetEnumerator();
}
