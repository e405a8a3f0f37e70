/// <summary>
/// Non-generic enumerator contract with Current as a method rather than a property.
/// </summary>
internal interface IEnumeratorBase
{
    bool MoveNext();
    object Current();
    void Reset();
}
