/// <summary>
/// Writes strings, char ranges, ints and line breaks, and flushes.
/// </summary>
internal interface ITextWriter
{
    void WriteString(string value);

    void WriteChars(char[] buffer, int index, int count);

    void WriteInt(int value);

    void WriteLine();

    void Flush();
}
