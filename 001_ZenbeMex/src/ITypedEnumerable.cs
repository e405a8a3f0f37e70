/// <summary>
/// Adds a typed GetEnumerator that returns ITypedEnumerator of T0 to the untyped enumerable source.
/// </summary>
internal interface ITypedEnumerable<T0> : IEnumerableSource
{
    ITypedEnumerator<T0> GetEnumerator();
}
