/// <summary>
/// Editable text node that gets or sets all its text, reads length and substrings, and appends,
/// inserts, deletes or replaces ranges by int positions.
/// </summary>
internal interface ITextBuffer : BaseNode, IEntryCollection2
{
    string GetText();
    void SetText(string p0);

    int GetLength();

    string GetSubstring(int p0,int p1);

    void AppendText(string p0);

    void InsertText(int p0,string p1);

    void DeleteRange(int p0,int p1);

    void ReplaceRange(int p0,int p1,string p2);
}
