/// <summary>
/// A text-bearing node that belongs to no content category and takes its tag name from the string
/// table.
/// </summary>
internal sealed class CommentNode : ComponentText
{
    // Default constructor exists for parser.
    public CommentNode()
    {
    }

    // Secondary constructor only exists for builder.
    public CommentNode(string value)
        : base(value)
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678619207);
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.None;
    }

    protected internal override Node2 Clone()
    {
        // After the parameterless constructor, the text is assigned straight to the field, and
        // then the attributes are copied with no exclusions.
        CommentNode dt = new CommentNode();
        dt.text = text;
        DeclarationList.CopyExcept(Attributes(), dt.Attributes(), null);
        return dt;
    }
}
