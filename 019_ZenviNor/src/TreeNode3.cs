/*
 * Links nodes into a tree through parent, sibling and child references and writes each node as one
 * record, followed by its children. AddChild maintains the doubly linked child chain that
 * Serialize reads for neighbor indexes and the child count.
 */
using System;

internal sealed class TreeNode3 : ContextualItem
{
    internal string Title;
    internal int Index;
    internal PropertyValueWriter Body;
    internal TreeNode3 Parent;
    internal TreeNode3 PreviousSibling;
    internal TreeNode3 NextSibling;
    internal TreeNode3 FirstChild;
    internal TreeNode3 LastChild;

    internal TreeNode3(ConversionContext context, string title, int index, PropertyValueWriter body) : base(context)
    {
        Title = title;
        Index = index;
        Body = body;
    }
    /// <summary>
    /// Parent must be set, because its index is written unconditionally. Children are written only
    /// after this node's footer, in sibling order, which gives a depth-first layout.
    /// </summary>
    public override void Serialize(OffsetTableWriter writer) {
        writer.SetCipher(ResolveAccessor());
        writer.WriteRecord(this);
        writer.WriteOpenMarker();
        writer.WriteNamedHexString(ResourceStrings2.GetString(-922781646), Title);
        writer.WriteEntry(ResourceStrings2.GetString(-922780407), Parent.FormatIndex());

        if (PreviousSibling != null) {
            writer.WriteEntry(ResourceStrings2.GetString(-922780389), PreviousSibling.FormatIndex());
        }

        if (NextSibling != null) {
            writer.WriteEntry(ResourceStrings2.GetString(-922779921), NextSibling.FormatIndex());
        }

        if (FirstChild != null) {
            writer.WriteEntry(ResourceStrings2.GetString(-922780366), FirstChild.FormatIndex());
        }

        if (LastChild != null) {
            writer.WriteEntry(ResourceStrings2.GetString(-922780411), LastChild.FormatIndex());
        }

        if (FirstChild != null) {
            int childCount = CountChildren();

            // A node whose Index is at or beyond the open level writes a negative count; for open
            // level 2, a node with Index 3 and four children writes -4.
            if (Index >= Context.GetOptions().GetOpenLevel()) {
                childCount = -childCount;
            }

            writer.WriteEntry(ResourceStrings2.GetString(-922779917), childCount);
        }
        writer.WriteRaw(ResourceStrings2.GetString(-922785423));
        Body.WriteTo(writer);
        writer.WriteCloseMarker();
        writer.WriteFooter();
        for (TreeNode3 child = FirstChild; child != null; child = child.NextSibling)
        {
            child.Serialize(writer);
        }
    }
    /// <summary>
    /// Appends child after LastChild and sets its Parent and PreviousSibling; the child's own
    /// NextSibling is left as it is.
    /// </summary>
    internal void AddChild(TreeNode3 child) {
        if (FirstChild == null) {
            FirstChild = child;
        } else {
            LastChild.NextSibling = child;
            child.PreviousSibling = LastChild;
        }
        LastChild = child;
        child.Parent = this;
    }

    private int CountChildren()
    {
        int count = 0;
        TreeNode3 child = FirstChild;
        while (child != null)
        {
            count++;
            child = child.NextSibling;
        }
        return count;
    }
}
