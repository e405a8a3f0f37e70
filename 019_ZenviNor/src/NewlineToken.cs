/*
 * A token whose name and text are a single newline character; accepting it resets the given
 * document state, and IndexOf returns 0 for any value.
 */
using ZenviNor;

internal sealed class NewlineToken : NamedNodeBase
{
    public static readonly string NewLine = new string(new char[1] { '\n' });

    public override string GetName()
    {
        return NewLine;
    }

    public override void Accept(IDocumentState rows)
    {
        rows.Reset();
    }

    public override int IndexOf(string value)
    {
        return 0;
    }

    public override string ToString()
    {
        return NewLine;
    }
}
