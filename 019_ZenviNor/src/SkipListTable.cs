/// <summary>
/// Builds a tree from a sequence of named entries whose index acts as a nesting depth: an index
/// larger than the last entry's nests under it, an equal index becomes its sibling, and a smaller
/// one climbs parents until it reaches a smaller index, with the root at -1 catching any index of 0
/// or more. Example: indices 0, 1, 1, 0 put both 1-entries under the first 0 and the last 0 under
/// the root. WriteTo writes the root record with its first and last child references, then has each
/// top-level node write itself.
/// </summary>
internal sealed class SkipListTable
{
    private readonly ConversionContext context;
    private readonly TreeNode3 root;
    private TreeNode3 current;

    internal SkipListTable(ConversionContext context)
    {
        this.context = context;
        root = new TreeNode3(this.context, ResourceStrings2.GetString(-923273237), -1, null);
        current = root;
    }

    internal void Insert(string name, int index, PropertyValueWriter value)
    {
        var node = new TreeNode3(context, name, index, value);
        if (node.Index > current.Index)
        {
            current.AddChild(node);
        }
        else if (node.Index < current.Index)
        {
            while (current.Index >= node.Index)
            {
                current = current.Parent;
            }

            current.AddChild(node);
        }
        else
        {
            current.Parent.AddChild(node);
        }

        current = node;
    }

    internal void WriteTo(OffsetTableWriter writer)
    {
        writer.WriteRecord(root);
        writer.WriteOpenMarker();
        writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922784002));
        if (root.FirstChild != null)
        {
            writer.WriteEntry(ResourceStrings2.GetString(-922780366), root.FirstChild.FormatIndex());
        }

        if (root.LastChild != null)
        {
            writer.WriteEntry(ResourceStrings2.GetString(-922780411), root.LastChild.FormatIndex());
        }

        writer.WriteCloseMarker();
        writer.WriteFooter();
        for (var node = root.FirstChild; node != null; node = node.NextSibling)
        {
            node.WriteTo(writer);
        }
    }

    internal bool IsEmpty()
    {
        return root.FirstChild == null;
    }

    internal string GetHeadName()
    {
        return root.FormatIndex();
    }
}
