/// <summary>
/// Position contract: read it, set it, advance by a count or with no count, and set a range.
/// </summary>
internal interface Cursor
{
    int Position();
    void SetPosition(int position);
    void Advance(int count);
    void Advance();
    void SetRange(int start, int end);
}
