/// <summary>
/// A named range node whose token type is FunctionToken; ToString appends a StringTable suffix to
/// the name.
/// </summary>
internal sealed class FunctionNode : NamedRangeBase
{
    public FunctionNode(StringSlice slice, string name)
        : base(slice, name)
    {
    }

    public override CssTokenType FunctionToken
    {
        get
        {
            return CssTokenType.FunctionToken;
        }
    }

    public override string ToString()
    {
        return this.GetName() + StringTable.Lookup(678439677);
    }
}
