/// <summary>
/// Cursor contract with HasNext, an untyped current object, and Reset.
/// </summary>
internal interface IItemCursor
{
    bool HasNext();
    object GetCurrent();
    void Reset();
}
