/// <summary>
/// Contract exposing a count that can be read and set, plus Clear.
/// </summary>
internal interface DecompressionOwner
{
    int GetCount();
    void SetCount(int count);
    void Clear();
}
