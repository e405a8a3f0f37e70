/*
 * Describes one change by its kind, the length of its text at construction, and a text that can be
 * replaced later.
 */
using GalnoRas.Comparison.Options;

internal sealed class ChangeDescriptor
{
    private readonly ChangeType type;
    private readonly int length;
    private string text;

    internal ChangeDescriptor(ChangeType type, int position, string text)
    {
        this.type = type;
        // The length is fixed from the constructor's text; later SetText calls change only the
        // text, so GetLength can differ from GetText().Length.
        this.length = text.Length;
        SetText(text);
    }

    internal ChangeType GetKind()
    {
        return type;
    }

    internal int GetLength()
    {
        return length;
    }

    internal string GetText()
    {
        return text;
    }

    internal void SetText(string text)
    {
        this.text = text;
    }

    public override string ToString()
    {
        return string.Format("{0} {1} {2}", GetKind(), GetLength(), GetText());
    }
}
