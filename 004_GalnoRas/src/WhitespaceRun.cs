/// <summary>
/// Wraps a run of source text as a whitespace token: ValueKind is always WhitespaceToken, and
/// GetCount is the run's length. ToString gives that many spaces whatever the original characters,
/// so a tab plus a newline yields two spaces.
/// </summary>
internal sealed class WhitespaceRun : ITokenProvider, IContentProvider3
{
    private readonly SubString text;

    public WhitespaceRun(SubString klass)
    {
        this.text = klass;
    }

    public SubString Source
    {
        get { return this.text; }
    }

    public CssTokenKind ValueKind
    {
        get { return CssTokenKind.WhitespaceToken; }
    }

    public int GetCount()
    {
        return this.text.Length();
    }

    public override string ToString()
    {
        var ch = ' ';
        string repeatString = new string(ch, this.text.Length());
        return repeatString;
    }
}
