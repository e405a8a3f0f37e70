/*
 * Keeps an overlay of tree links (parent, siblings, first and last child) so nodes can be detached
 * and re-inserted without changing the nodes' own link properties. A node with no overlay entry is
 * read from its own properties. The first write that touches a node snapshots its current
 * effective links into an entry, and later reads and writes use that entry. After an insertion,
 * the inserted node's entry is dropped again if it matches the node's own links.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class NodeLinkTracker : FieldFormat2.INodeNavigator
{
    public NodeLinkTracker()
    {
        this.links = new Dictionary<Node, NodeLinkTracker.NodeLinks>();
    }

    /// <summary>
    /// Unlinks d in the overlay: the parent's first and last child pointers skip over it, its
    /// neighbours are joined to each other, and its own links are cleared. The previous sibling is
    /// saved first because it is nulled before the next sibling is relinked. Example: with children
    /// A, B and C, detaching B leaves A's next as C and C's previous as A. d needs an effective
    /// parent, because a null key makes the dictionary lookup throw.
    /// </summary>
    public void DetachNode(Node d)
    {
        NodeLinkTracker.NodeLinks nodeLinks = this.GetLinks(d, true, true);
        Node previous = nodeLinks.PreviousSibling;
        if (this.GetFirstChild(nodeLinks.Parent) == d)
        {
            this.GetLinks(nodeLinks.Parent, true, true).FirstChild = nodeLinks.NextSibling;
        }
        if (this.GetLastChild(nodeLinks.Parent) == d)
        {
            this.GetLinks(nodeLinks.Parent, true, true).LastChild = nodeLinks.PreviousSibling;
        }
        if (nodeLinks.PreviousSibling != null)
        {
            this.GetLinks(nodeLinks.PreviousSibling, true, true).NextSibling = nodeLinks.NextSibling;
            nodeLinks.PreviousSibling = null;
        }
        if (nodeLinks.NextSibling != null)
        {
            this.GetLinks(nodeLinks.NextSibling, true, true).PreviousSibling = previous;
            nodeLinks.NextSibling = null;
        }
        nodeLinks.Parent = null;
    }

    /// <summary>
    /// With y true, e becomes the parent (it must be a CompositeNode), and x chooses first child
    /// over last child; an empty parent gets d as both. With y false, e is a sibling and x chooses
    /// before over after. When e is the parent's first or last child at that end, the call becomes
    /// a first-child or last-child insertion under that parent, so the end pointers stay right. d
    /// is expected to be detached already, since only the links facing its new neighbours are set.
    /// </summary>
    public void InsertNode(Node d, Node e, bool x, bool y)
    {
        NodeLinkTracker.NodeLinks nodeLinks = this.GetLinks(d, true, true);
        NodeLinkTracker.NodeLinks targetLinks = this.GetLinks(e, true, true);
        if (y)
        {
            nodeLinks.Parent = (CompositeNode)e;
            if (targetLinks.FirstChild == null)
            {
                targetLinks.FirstChild = d;
                targetLinks.LastChild = d;
                nodeLinks.NextSibling = null;
                nodeLinks.PreviousSibling = null;
                return;
            }
            if (x)
            {
                this.GetLinks(targetLinks.FirstChild, true, true).PreviousSibling = d;
                nodeLinks.NextSibling = targetLinks.FirstChild;
                targetLinks.FirstChild = d;
            }
            else
            {
                this.GetLinks(targetLinks.LastChild, true, true).NextSibling = d;
                nodeLinks.PreviousSibling = targetLinks.LastChild;
                targetLinks.LastChild = d;
            }
        }
        else
        {
            CompositeNode node = this.GetParent(e);
            if (x)
            {
                if (this.GetFirstChild(node) == e)
                {
                    this.InsertNode(d, node, true, true);
                    return;
                }
                // e is not the first child here, so it has a previous sibling, and that sibling's
                // entry is linked forward to d.
                NodeLinkTracker.NodeLinks previousLinks = this.GetLinks(targetLinks.PreviousSibling, true, true);
                nodeLinks.Parent = targetLinks.Parent;
                nodeLinks.PreviousSibling = targetLinks.PreviousSibling;
                nodeLinks.NextSibling = e;
                previousLinks.NextSibling = d;
                targetLinks.PreviousSibling = d;
            }
            else if (this.GetLastChild(node) == e)
            {
                this.InsertNode(d, node, false, true);
                return;
            }
            else
            {
                NodeLinkTracker.NodeLinks nextLinks = this.GetLinks(targetLinks.NextSibling, true, true);
                nodeLinks.Parent = targetLinks.Parent;
                nodeLinks.PreviousSibling = e;
                nodeLinks.NextSibling = targetLinks.NextSibling;
                targetLinks.NextSibling = d;
                nextLinks.PreviousSibling = d;
            }
        }
        // Cleanup compares d's overlay links with its own properties. When they match, the entry
        // is removed and reads fall back to the node. The early returns above skip this step
        // because the recursive call has already run it.
        if (d.ParentNode != this.GetParent(d) || d.PreviousSibling != this.GetPreviousSibling(d) || d.NextSibling != this.GetNextSibling(d))
        {
            return;
        }
        CompositeNode compositeNode = d as CompositeNode;
        if ((compositeNode != null && compositeNode.FirstChild == this.GetFirstChild(d) && compositeNode.LastChild == this.GetLastChild(d)) || (compositeNode == null && this.GetFirstChild(d) == null && this.GetLastChild(d) == null))
        {
            this.links.Remove(d);
        }
    }

    public CompositeNode GetParent(Node d)
    {
        NodeLinkTracker.NodeLinks nodeLinks;
        if (!this.links.TryGetValue(d, out nodeLinks))
        {
            return d.ParentNode;
        }
        return nodeLinks.Parent;
    }

    public Node GetNextSibling(Node d)
    {
        NodeLinkTracker.NodeLinks nodeLinks;
        if (!this.links.TryGetValue(d, out nodeLinks))
        {
            return d.NextSibling;
        }
        return nodeLinks.NextSibling;
    }

    public Node GetPreviousSibling(Node d)
    {
        NodeLinkTracker.NodeLinks nodeLinks;
        if (!this.links.TryGetValue(d, out nodeLinks))
        {
            return d.PreviousSibling;
        }
        return nodeLinks.PreviousSibling;
    }

    public Node GetFirstChild(Node d)
    {
        NodeLinkTracker.NodeLinks nodeLinks;
        if (this.links.TryGetValue(d, out nodeLinks))
        {
            return nodeLinks.FirstChild;
        }
        CompositeNode compositeNode = d as CompositeNode;
        if (compositeNode == null)
        {
            return null;
        }
        return compositeNode.FirstChild;
    }

    public Node GetLastChild(Node d)
    {
        NodeLinkTracker.NodeLinks nodeLinks;
        if (this.links.TryGetValue(d, out nodeLinks))
        {
            return nodeLinks.LastChild;
        }
        CompositeNode compositeNode = d as CompositeNode;
        if (compositeNode == null)
        {
            return null;
        }
        return compositeNode.LastChild;
    }

    /// <summary>
    /// Walks up past structured-tag parents and returns the first effective ancestor that is not
    /// one.
    /// </summary>
    public CompositeNode GetContainer(Node d)
    {
        CompositeNode node = this.GetParent(d);
        if (!NodeUtils.IsStructuredTagNode(node))
        {
            return node;
        }
        return this.GetContainer(node);
    }

    /// <summary>
    /// Only the first step uses the overlay; later steps follow the nodes' own ParentNode chain.
    /// </summary>
    internal Node FindAncestor(Node d, NodeType e)
    {
        for (CompositeNode compositeNode = this.GetParent(d); compositeNode != null; compositeNode = compositeNode.ParentNode)
        {
            if (compositeNode.NodeType == e)
            {
                return compositeNode;
            }
        }
        return null;
    }

    /// <summary>
    /// Child links are captured only for composite nodes and stay null otherwise.
    /// </summary>
    private void CaptureLinks(Node d, NodeLinkTracker.NodeLinks e)
    {
        e.Parent = this.GetParent(d);
        e.NextSibling = this.GetNextSibling(d);
        e.PreviousSibling = this.GetPreviousSibling(d);
        CompositeNode compositeNode = d as CompositeNode;
        if (compositeNode != null)
        {
            e.FirstChild = this.GetFirstChild(compositeNode);
            e.LastChild = this.GetLastChild(compositeNode);
        }
    }

    /// <summary>
    /// x fills a new entry from the current effective links, and e stores it. Every call in this
    /// class passes true for both, so the first touch of a node fixes its links in the overlay.
    /// </summary>
    private NodeLinkTracker.NodeLinks GetLinks(Node d, bool e, bool x)
    {
        NodeLinkTracker.NodeLinks nodeLinks;
        if (!this.links.TryGetValue(d, out nodeLinks))
        {
            nodeLinks = new NodeLinkTracker.NodeLinks();
            if (x)
            {
                this.CaptureLinks(d, nodeLinks);
            }
            if (e)
            {
                this.links.Add(d, nodeLinks);
            }
        }
        return nodeLinks;
    }

    /// <summary>
    /// True when d's own properties give it a parent but the overlay has none.
    /// </summary>
    private bool IsDetached(Node d)
    {
        return d.ParentNode != null && this.GetParent(d) == null;
    }

    private readonly Dictionary<Node, NodeLinkTracker.NodeLinks> links;

    /// <summary>
    /// Equals and GetHashCode combine all five links through the default Node comparer.
    /// </summary>
    private sealed class NodeLinks
    {
        public NodeLinks()
        {
        }

        public override bool Equals(object d)
        {
            NodeLinkTracker.NodeLinks other = d as NodeLinkTracker.NodeLinks;
            return other != null && EqualityComparer<Node>.Default.Equals(this.Parent, other.Parent) && EqualityComparer<Node>.Default.Equals(this.PreviousSibling, other.PreviousSibling) && EqualityComparer<Node>.Default.Equals(this.NextSibling, other.NextSibling) && EqualityComparer<Node>.Default.Equals(this.FirstChild, other.FirstChild) && EqualityComparer<Node>.Default.Equals(this.LastChild, other.LastChild);
        }

        public override int GetHashCode()
        {
            return ((((-1670101785 + EqualityComparer<Node>.Default.GetHashCode(this.Parent)) * -1521134295 + EqualityComparer<Node>.Default.GetHashCode(this.PreviousSibling)) * -1521134295 + EqualityComparer<Node>.Default.GetHashCode(this.NextSibling)) * -1521134295 + EqualityComparer<Node>.Default.GetHashCode(this.FirstChild)) * -1521134295 + EqualityComparer<Node>.Default.GetHashCode(this.LastChild);
        }

        public CompositeNode Parent;

        public Node PreviousSibling;

        public Node NextSibling;

        public Node FirstChild;

        public Node LastChild;
    }
}
