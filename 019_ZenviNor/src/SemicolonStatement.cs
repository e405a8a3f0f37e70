/// <summary>
/// Statement element whose name comes from a resource string. IndexOf always reports 0, Accept
/// rewinds the document state's body, and ToString prints the name followed by a semicolon.
/// </summary>
internal sealed class SemicolonStatement : NumericFormatBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-923661689);
    }
    public override int IndexOf(string value)
    {
        return 0;
    }
    public override void Accept(IDocumentState state)
    {
        state.GetBody().Rewind();
    }
    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(ResourceStrings2.GetString(-923661689));
        builder.Append(';');
        return builder.ToString();
    }
}
