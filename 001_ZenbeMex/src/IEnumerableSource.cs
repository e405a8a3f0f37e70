/// <summary>
/// Returns an untyped IEnumeratorState cursor without implementing IEnumerable.
/// </summary>
internal interface IEnumerableSource
{
    IEnumeratorState GetEnumerator2();
}
