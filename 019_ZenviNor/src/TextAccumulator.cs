/*
 * Builds a string one character at a time and keeps a flag set at construction, which GetEnabled
 * reports and Append ignores.
 */
using System.Text;

internal sealed class TextAccumulator
{
    private bool _acceptWhitespace;
    private StringBuilder _text = new StringBuilder();

    public TextAccumulator(bool acceptWs)
    {
        _acceptWhitespace = acceptWs;
    }

    internal void Append(char a)
    {
        _text.Append(a);
    }

    public bool GetEnabled()
    {
        return _acceptWhitespace;
    }

    public string GetText()
    {
        return _text.ToString();
    }
}
