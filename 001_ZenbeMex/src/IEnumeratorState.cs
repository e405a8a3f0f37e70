/// <summary>
/// Mirrors the shape of IEnumerator, with MoveNext, an object-typed GetCurrent and Reset.
/// </summary>
internal interface IEnumeratorState
{
    bool MoveNext();

    object GetCurrent();

    void Reset();
}
