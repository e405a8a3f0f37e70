/// <summary>
/// State contract combining set, enabled and ready checks, an index, a count and an int array, with
/// Reset, Start, Move and Skip operations to change position.
/// </summary>
internal interface IBitState
{
    bool IsSet();
    bool IsEnabled();
    int GetIndex();
    int GetCount();
    bool IsReady();
    int[] GetValues();
    void Reset();
    void Start();
    void Move(int from, int to);
    void Skip(int count);
}
