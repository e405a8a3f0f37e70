/*
 * Builds an element tree through a cursor. Pushes add a child to the current element and descend
 * into it, pops climb back up, and leaf nodes are appended to whichever element is current without
 * moving the cursor. The first node added creates the root: a group node becomes the root itself,
 * and any other node gets an implicit DefaultGroup root. ToString prints only the element
 * hierarchy, indented by depth, and marks the current element. SaveStageWeights separately sets up
 * a column layout over the saving stages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex.Saving;
internal sealed class SaveStageWeights : ColumnLayout
{
    internal SaveStageWeights() : base()
    {
        // Every SavingStageType value becomes a level id, and the two width entries add up to 100.
        LevelIds = (int[])Enum.GetValues(typeof (SavingStageType));
        Widths.Add(1024, 30d);
        Widths.Add(262144, 70d);
    }
}
internal sealed class NodeTreeBuilder
{
    /// <summary>
    /// root is set once by the first inserted node; current is the element that pushes descend from
    /// and that leaf additions go into.
    /// </summary>
    private ElementNode4 root;
    private ElementNode4 current;

    internal NodeTreeBuilder() : this((ElementNode4)null)
    {
    }

    private readonly Dictionary<PropertyBag5, NamedSourceNode> propertySources = new Dictionary<PropertyBag5, NamedSourceNode>();
    private readonly Dictionary<string, NamedReference> references = new Dictionary<string, NamedReference>();
    internal NodeTreeBuilder(ElementNode4 startNode)
    {
        root = startNode;
        current = startNode;
    }

    internal void StartRoot()
    {
        // Only valid on an empty builder, where the new ElementGroup becomes the root rather than
        // a child.
        if (root != null)
        {
            throw new InvalidOperationException();
        }

        AddNode(new ElementGroup());
    }

    internal void PushElement(string name)
    {
        PushTypedElement(name, NodeKind2.Default);
    }

    internal void PushTypedElement(string name, NodeKind2 kind)
    {
        ElementNode4 element = new ElementNode4(name, kind);
        AddNode(element);
    }

    internal void PopElement()
    {
        // The root is never popped, so every pop must match an earlier push.
        if (current == root)
        {
            throw new InvalidOperationException();
        }

        // ClearAll runs on the element being closed, and then the cursor moves to whatever its
        // Data() returns.
        current.ClearAll();
        current = current.Data();
    }

    internal void PopNamedElement(string name)
    {
        // The name is not compared with the open element; this is a plain pop.
        PopElement();
    }

    internal void AddTextElement(string name, string text)
    {
        PushElement(name);
        AddTextNode(text);
        PopNamedElement(name);
    }

    internal void AddNode(ElementNode4 node)
    {
        // Appends after the current element's last child; with no current element yet the index is
        // 0, which only matters when a default root is created.
        int index = current != null?current.GetChildren2().GetCount():0;
        InsertNodeAt(index, node);
    }

    internal void InsertNodeAt(int index, ElementNode4 node)
    {
        bool isRoot = false;
        if (root == null)
        {
            // Group nodes become the root directly and are not inserted anywhere; any other first
            // node gets a fresh DefaultGroup root and is then inserted under it as its first
            // child.
            if (node is ElementGroup || node is DefaultGroup)
            {
                root = node;
                isRoot = true;
            }
            else
            {
                root = new DefaultGroup();
            }

            current = root;
        }

        if (!isRoot)
        {
            current.GetChildren2().Insert(index, node);
            // Inserting also makes the node current, so InsertNodeAt acts as a push that needs a
            // matching pop.
            current = node;
        }
    }

    internal void PushPlainElement(string name)
    {
        PushFlaggedElement(name, false);
    }

    internal void PushFlaggedElement(string name, bool flag)
    {
        // Adds a NamedBoolOption leaf through AddChild; current does not move, so no pop follows.
        NamedBoolOption option = new NamedBoolOption(name, flag);
        AddChild(option);
    }

    internal void AddTextNode(string text)
    {
        TextNode2 node = new TextNode2(text);
        AddChild(node);
    }

    internal void AddChild(TreeNode3 node)
    {
        // Needs a current element, so some node must have been added before any leaf.
        current.GetChildren2().Add(node);
    }

    internal void AddValueElement(string name, int value)
    {
        AddTextElement(name, NumberFormatter3.Format(value));
    }

    internal void AddRawText(string text)
    {
        RawTextNode node = new RawTextNode(text);
        AddChild(node);
    }

    internal void AddEmptyNode()
    {
        FinishVisitor node = new FinishVisitor();
        AddChild(node);
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        AppendTree(root, 0, builder);
        return builder.ToString();
    }

    private void AppendTree(ElementNode4 node, int depth, StringBuilder builder)
    {
        // Indent is two spaces per level, and the current element gets an extra suffix from the
        // string table. Only ElementNode4 children are recursed into, so leaf nodes are not
        // printed.
        builder.AppendLine(new string(' ', depth * 2) + node.GetName2() + (node == current?StringTable2.Lookup(-2076847916):string.Empty));
        foreach (TreeNode3 child in node.GetChildren2())
        {
            if (child is ElementNode4)
            {
                AppendTree((ElementNode4)child, depth + 1, builder);
            }
        }
    }

    internal ElementNode4 GetCurrentNode()
    {
        return current;
    }

    internal ElementNode4 GetRootNode()
    {
        return root;
    }
}
