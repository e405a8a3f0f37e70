/// <summary>
/// Cursor with Accept for one char, reset, an end test, an int position and a current string.
/// </summary>
internal interface ITextCursor
{
    void Reset();

    bool Accept(char p0);

    bool AtEnd();

    int Position();

    string Current();
}
