/// <summary>
/// IIndexProvider extension with settable start and end bounds, a count for each index, and a
/// string built from a start and an end index.
/// </summary>
internal interface IGridIndex : IIndexProvider
{
    int GetStart();
    void SetStart(int start);
    int GetEnd();
    void SetEnd(int end);
    int GetCount(int index);
    string GetRange(int start, int end);
}
