/// <summary>
/// A root node whose display name comes from the string table.
/// </summary>
internal sealed class DocumentRoot : INode2
{
    public DocumentRoot()
    {
    }

    internal override string GetDisplayName() => StringTable.GetString(1247037775);
}
