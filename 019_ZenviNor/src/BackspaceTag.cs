/// <internal/>
internal sealed class BackspaceTag : NamedNodeBase
{
    /// <internal/>
    public static readonly string Text;

    static BackspaceTag()
    {
        // Built once in the static constructor: a single backspace character, which GetName and
        // ToString both return.
        Text = new string('\b', 1);
    }

    public override string GetName()
    {
        return Text;
    }

    public override void Accept(IDocumentState writer)
    {
        writer.Save();
    }

    public override int IndexOf(string arg)
    {
        // The argument is ignored and the result is 0 for any input.
        return 0;
    }

    public override string ToString()
    {
        return Text;
    }
}
