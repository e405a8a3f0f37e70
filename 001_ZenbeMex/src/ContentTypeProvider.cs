/// <summary>
/// Tree node whose display text is a fixed entry from the string table.
/// </summary>
internal sealed class ContentTypeProvider : TreeNode4
{
    public ContentTypeProvider()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetDisplayText()
    {
        return StringTable2.Lookup(-2076873809);
    }
}
