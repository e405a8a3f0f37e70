/// <summary>
/// Builds a tree from a flat sequence of named entries with levels, under a synthetic root at level
/// -1, and keeps track of the last added node. An entry with a deeper level becomes that node's
/// child, an equal level makes it a sibling, and a shallower level climbs to the first ancestor
/// with a lower level. Example: levels 1, 2, 2, 1 give two top-level nodes, the first with two
/// children. WriteTo writes the root entry and a block with the first and last top-level ids, then
/// writes each top-level node in sibling order.
/// </summary>
internal sealed class NodeTree
{
    private readonly RenderContext3 context;

    private readonly ElementNode root;

    private ElementNode current;

    internal NodeTree(RenderContext3 context)
    {
        this.context = context;
        this.root = new ElementNode(
			this.context, 
			"_root", 
			-1, 
			null);
        this.current = this.root;
    }

    internal void AddNode(string name, int level, PositionedLabel label)
    {
        var node = new ElementNode(this.context, name, level, label);

        if (node.Level > this.current.Level)
        {
            this.current.AppendChild(node);
        }
        else
        {
            if (node.Level < this.current.Level)
            {
                while (this.current.Level >= node.Level)
                {
                    this.current = this.current.Parent;
                }

                this.current.AppendChild(node);
            }
            else
            {
                this.current.Parent.AppendChild(node);
            }
        }

        this.current = node;
    }

    internal void WriteTo(IndexTableWriter writer)
    {
        writer.WriteEntry(this.root);
        writer.WriteBeginBlock();
        writer.WriteEntry("rootCount", "4");
        
        if (this.root.FirstChild != null)
        {
            writer.WriteEntry("firstRootID", this.root.FirstChild.GetId());
        }

        if (this.root.LastChild != null)
        {
            writer.WriteEntry("lastRootID", this.root.LastChild.GetId());
        }

        writer.WriteEndBlock();
        writer.WriteFooter();
        
        for (var node = this.root.FirstChild; node != null; node = node.NextSibling)
        {
            node.WriteTo(writer);
        }
    }

    internal bool IsEmpty()
    {
        return this.root.FirstChild == null;
    }

    internal string GetRootLabel()
    {
        return this.root.GetId();
    }
}
