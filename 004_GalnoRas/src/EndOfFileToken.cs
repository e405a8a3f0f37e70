/// <summary>
/// End-of-input token: its shape is always EofToken, Range returns null and it prints as "EOF".
/// </summary>
internal struct EndOfFileToken : IShapeProvider, ComponentValueBase
{
    public SubstringView Range()
    {
        return null;
    }

    public CssTokenType Shape()
    {
        return CssTokenType.EofToken;
    }

    public override string ToString()
    {
        return "EOF";
    }
}
