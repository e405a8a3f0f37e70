/// <summary>
/// Builds a descriptor by reading values from named child nodes of its options tree during
/// construction. Title and summary each take the string that a content call returns for index 0.
/// Revision does the same but falls back to a second key when the first node is missing. The
/// payload is set only when another call on that node's content returns more than zero. Fields
/// whose nodes are absent stay null. The setters for title, revision and summary are private, so
/// only the constructor assigns them, while the payload can be replaced later.
/// </summary>
internal sealed class MetadataRecord2 : ObjectDescriptor
{
    private string title;

    private string revision;

    private string summary;

    private byte[] payload;

    public MetadataRecord2(ResourceContext a, string b) : base(a, b)
    {
        TreeNode7 c = GetOptions().FindChild(ResourceStrings2.GetString(-923390619));
        if (c != null)
        {
            SetTitle(c.content.__nc6a06b0058f2c10e37c2a134(0));
        }

        TreeNode7 g = GetOptions().FindChild(ResourceStrings2.GetString(-923358285));
        if (g != null || (g = GetOptions().FindChild(ResourceStrings2.GetString(-923358332))) != null)
        {
            SetRevision(g.content.__nc6a06b0058f2c10e37c2a134(0));
        }

        TreeNode7 i = GetOptions().FindChild(ResourceStrings2.GetString(-923358315));
        if (i != null)
        {
            SetSummary(i.content.__nc6a06b0058f2c10e37c2a134(0));
        }

        TreeNode7 j = GetOptions().FindChild(ResourceStrings2.GetString(-923388929));
        if (j != null && j.content.__n6f56141c1bf200597a76fdc4() > 0)
        {
            SetPayload(j.content.__n89ed96dfbc799a9eb7d21e67(0));
        }

        InitializeFormatter(ResourceStrings2.GetString(-923358439));
    }

    public string GetTitle()
    {
        return this.title;
    }

    private void SetTitle(string value)
    {
        this.title = value;
    }

    public string GetRevision()
    {
        return this.revision;
    }

    private void SetRevision(string value)
    {
        this.revision = value;
    }

    public string GetSummary()
    {
        return this.summary;
    }

    private void SetSummary(string value)
    {
        this.summary = value;
    }

    public byte[] GetPayload()
    {
        return this.payload;
    }

    public void SetPayload(byte[] value)
    {
        this.payload = value;
    }
}
