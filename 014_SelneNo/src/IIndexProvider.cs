/// <summary>
/// Cursor contract over integer positions. It supports next and previous stepping, relative moves,
/// a settable offset, and rewinding either to a given mark or to an implicit one, plus a label.
/// </summary>
internal interface IIndexProvider
{
    void Reset();
    int GetIndex(int position);
    int GetNext();
    int GetPrevious();
    void RewindToMark(int mark);
    void RewindToMark();
    void Move(int count);
    void SetOffset(int offset);
    int GetOffset();
    string GetLabel();
}
