/*
 * Appends, prepends and searches text, and exposes its length, its text and its StringBuilder.
 */
using System.Text;

internal interface ITextBuffer
{
    void Append(string text);

    bool Contains(string text);

    void Prepend(string text);

    int GetLength();

    string GetText();

    StringBuilder GetBuilder();
}
