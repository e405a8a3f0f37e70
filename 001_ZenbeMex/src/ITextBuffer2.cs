/// <summary>
/// Text buffer contract for writing text and lines, with length, name and StringBuilder access.
/// </summary>
internal interface ITextBuffer2
{
    void WriteText(string text);

    bool TryWriteText(string text);

    void WriteLine(string text);

    int GetLength();

    string GetName();

    System.Text.StringBuilder GetBuffer();
}
