/// <summary>
/// Takes its name from a resource string and reports index 0 for any text. Accept clears the
/// compressed flag on the given document state, and ToString prints the shared separator followed
/// by the name.
/// </summary>
internal sealed class ClosePathOp : NumericFormatBase
{
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797188);
    }

    public override int IndexOf(string a)
    {
        return 0;
    }

    public override void Accept(IDocumentState a)
    {
        IDocumentState value = a;
        value.SetCompressed(false);
    }

    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797188);
    }
}
