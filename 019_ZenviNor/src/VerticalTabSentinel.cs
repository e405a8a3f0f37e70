/// <summary>
/// Both the name and the string form are the vertical-tab string. Accept does nothing, and IndexOf
/// returns 0 for any argument.
/// </summary>
internal sealed class VerticalTabSentinel : NamedNodeBase
{
    public static readonly string VerticalTab = "\v";

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return VerticalTab;
    }

    public override void Accept(IDocumentState A_0)
    {
    }

    public override int IndexOf(string A_0)
    {
        return 0;
    }

    public override string ToString()
    {
        return VerticalTab;
    }
}
