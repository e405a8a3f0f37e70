/*
 * Parses a tree of zones from a ChunkReader and converts each zone's stored position into absolute
 * coordinates. The public constructor reads this node's header, then uses ParseZone to read every
 * descendant in depth-first stream order, with three stacks instead of recursion. Each header
 * gives a kind, five biased 16-bit values, a 24-bit advance and a 24-bit child count.
 * AdjustPosition places each zone relative to its parent or previous sibling, and TextBefore and
 * TextAfter join the texts of a word's siblings.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Represents a hidden text zone with its position, text range and child zones.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed partial class TreeNode2
{
    #region Fields

    [Serialized]
    private int originX;
    [Serialized]
    private int originY;
    [Serialized]
    private int sizeX;
    [Serialized]
    private int sizeY;
    [Serialized]
    private int advance;
    [Serialized]
    private int totalAdvance;
    [Serialized]
    private TreeNode2[] childNodes;
    [Serialized]
    private NodeKind nodeKind;
    [Serialized]
    private TreeNode2 parentNode;
    [Serialized]
    private Bounds2 bounds;
    [Serialized]
    private DjvuRecord context;

    #endregion

    #region Constructors
    /// <summary>
    /// Only For Serialization.
    /// </summary>
    [DefaultConstructor]
    private protected TreeNode2()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNode2"/> class.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="parent">The parent zone.</param>
    /// <param name="previous">The previous sibling zone.</param>
    /// <param name="context">The owning record.</param>
    internal TreeNode2(ChunkReader reader, TreeNode2 parent, TreeNode2 previous, DjvuRecord context)
    {
        // The parent must be set before ParseZone runs, because AdjustPosition reads the parent's
        // bounds and advance while the header is read.
        this.parentNode = parent;
        this.context = context;
        this.ParseZone(reader, previous, context);
    }
    #endregion

    #region Accessors

    public int OriginX()
    {
        return this.originX;
    }

    public int OriginY()
    {
        return this.originY;
    }

    public int SizeX()
    {
        return this.sizeX;
    }

    public int SizeY()
    {
        return this.sizeY;
    }

    public int Advance()
    {
        return this.advance;
    }

    public int TotalAdvance()
    {
        return this.totalAdvance;
    }

    public TreeNode2[] ChildNodes()
    {
        return this.childNodes;
    }

    public TreeNode2 ParentNode()
    {
        return this.parentNode;
    }

    public string Text()
    {
        return this.ExtractText();
    }

    public string TextBefore()
    {
        return this.CollectTextBefore();
    }

    public string TextAfter()
    {
        return this.CollectTextAfter();
    }

    public Bounds2 Bounds()
    {
        return this.bounds;
    }

    internal NodeKind NodeKind()
    {
        return this.nodeKind;
    }

    internal DjvuRecord Context()
    {
        return this.context;
    }
    #endregion

    #region Private methods

    private void ParseZone(ChunkReader reader, TreeNode2 previous, DjvuRecord record)
    {
        // The three stacks stay in step: a node, the child count its header announced, and the
        // children read for it so far.
        Stack<TreeNode2> nodes = new Stack<TreeNode2>();
        Stack<int> counts = new Stack<int>();
        Stack<List<TreeNode2>> lists = new Stack<List<TreeNode2>>();

        nodes.Push(this);
        counts.Push(this.ReadZoneHeader(reader, previous));
        lists.Push(new List<TreeNode2>());

        while (nodes.Count > 0)
        {
            TreeNode2 node = nodes.Peek();
            List<TreeNode2> children = lists.Peek();

            // Example: take a root with count 2 whose first child A has count 1. The loop reads A,
            // then A's only child, closes that child with an empty array, and closes A. Only then
            // does it read the root's second child, with A as its previous sibling.
            if (children.Count < counts.Peek())
            {
                // The first child gets a null previous sibling and is positioned from its parent
                // instead.
                TreeNode2 previousChild = children.Count > 0 ? children[children.Count - 1] : null;
                TreeNode2 child = new TreeNode2();
                // Parent and context are set before ReadZoneHeader for the same reason as in the
                // public constructor.
                child.parentNode = node;
                child.context = record;
                int childCount = child.ReadZoneHeader(reader, previousChild);
                children.Add(child);

                nodes.Push(child);
                counts.Push(childCount);
                lists.Push(new List<TreeNode2>());
            }
            else
            {
                node.childNodes = children.ToArray();
                nodes.Pop();
                counts.Pop();
                lists.Pop();
            }
        }
    }

    private int ReadZoneHeader(ChunkReader reader, TreeNode2 previous)
    {
        this.nodeKind = (global::NodeKind)reader.ReadByte();
        // Subtracting 32768 maps the unsigned range 0 to 65535 onto -32768 to 32767; a stored
        // 32770 becomes 2.
        this.originX = reader.ReadUInt16() - 32768;
        this.originY = reader.ReadUInt16() - 32768;
        this.sizeX = reader.ReadUInt16() - 32768;
        this.sizeY = reader.ReadUInt16() - 32768;
        this.totalAdvance = reader.ReadUInt16() - 32768;
        this.advance = reader.ReadInt24();

        // Adjusting before the bounds are built keeps the bounds in absolute coordinates, which
        // later children then read.
        this.AdjustPosition(this.parentNode, previous);

        this.bounds = new Bounds2(this.originX, this.originY, this.sizeX, this.sizeY);

        // The child count is read last and returned to the caller, which uses it to know how many
        // child headers follow.
        return reader.ReadInt24();
    }

    private string CollectTextBefore()
    {
        StringBuilder builder = new StringBuilder();
        // Only Word nodes collect text; other kinds return an empty string. A Word node needs a
        // parent with child nodes, since its siblings are taken from that parent.
        if (this.NodeKind() == global::NodeKind.Word)
        {
            foreach (TreeNode2 sibling in this.ParentNode().ChildNodes())
            {
                if (sibling == this)
                {
                    break;
                }

                builder.Append(sibling.Text() + StringTable.GetString(1522931482));
            }
        }

        return builder.ToString().Trim();
    }

    private string CollectTextAfter()
    {
        StringBuilder builder = new StringBuilder();
        if (this.NodeKind() == global::NodeKind.Word)
        {
            bool found = false;
            foreach (TreeNode2 sibling in this.ParentNode().ChildNodes())
            {
                if (sibling == this)
                {
                    found = true;
                }
                else if (found)
                {
                    builder.Append(sibling.Text() + StringTable.GetString(1522931482));
                }
            }
        }

        return builder.ToString().Trim();
    }

    private void AdjustPosition(TreeNode2 parent, TreeNode2 previous)
    {
        if (parent == null && previous == null)
        {
            return;
        }

        if (previous == null)
        {
            this.originX += parent.Bounds().XMin();
            // The y value is flipped against the parent's top. With parent YMax 100, stored
            // originY 10 and sizeY 20, originY becomes 70.
            this.originY = parent.Bounds().YMax() - (this.originY + this.SizeY());
            this.totalAdvance += parent.TotalAdvance();
            return;
        }

        // Previous kinds not listed in either branch change no coordinates but still add to the
        // advance below.
        if (previous.NodeKind() == global::NodeKind.Page || previous.NodeKind() == global::NodeKind.Paragraph || previous.NodeKind() == global::NodeKind.Line)
        {
            this.originX += previous.Bounds().XMin();
            this.originY = previous.Bounds().YMin() - (this.originY + this.sizeY);
        }
        else if (previous.NodeKind() == global::NodeKind.Column || previous.NodeKind() == global::NodeKind.Word || previous.NodeKind() == global::NodeKind.Character)
        {
            this.originX += previous.Bounds().XMax();
            this.originY += previous.Bounds().YMin();
        }

        // Example: a previous totalAdvance of 5 and advance of 3 turn a stored totalAdvance of 1
        // into 9.
        this.totalAdvance += previous.TotalAdvance() + previous.Advance();
    }
    #endregion
}
