/*
 * Keeps text as a doubly linked run of PathSegmentNode pieces with head and tail, where GetParent
 * gives the previous node and GetNext the next. Text comes in whole from a string or in
 * 2048-character pieces from a reader, and ToString and WriteTo join the pieces in order. The
 * editing methods keep head and tail current and tell each inserted node which list owns it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class ChunkList
{
    #region Instance Fields
    private PathSegmentNode head;
    private PathSegmentNode tail;
    #endregion

    #region Constructors and Destructors
    /// <summary>
    /// Always creates one node, even for an empty string.
    /// </summary>
    internal ChunkList(string text)
    {
        this.InsertAfter(new PathSegmentNode(text), null);
    }

    internal ChunkList(System.IO.StreamReader reader)
    {
        this.ReadFrom(reader);
    }
    #endregion

    #region Public Methods and Operators
    /// <summary>
    /// Each node from first to last inclusive is cloned with the mapping and placed just before
    /// first, so order is kept: range A..B becomes A' B' A B. The stop node is fixed before any
    /// insert, and the first clone is returned.
    /// </summary>
    internal PathSegmentNode ApplyToRange(PathSegmentNode first, PathSegmentNode last, System.Collections.IDictionary mapping)
    {
        PathSegmentNode result = null;
        for (PathSegmentNode end = last.GetNext(), current = first; current != end; current = current.GetNext())
        {
            PathSegmentNode clone = current.CloneWithMapping(mapping);
            this.InsertAfter(clone, first);
            if (result == null)
            {
                result = clone;
            }
        }

        return result;
    }

    /// <summary>
    /// With an anchor, the node goes immediately before it, taking over the anchor's previous link
    /// or becoming head, and tail is unchanged. Without one, the node is appended and becomes tail.
    /// </summary>
    internal void InsertAfter(PathSegmentNode node, PathSegmentNode anchor)
    {
        if (anchor != null)
        {
            PathSegmentNode parent = anchor.GetParent();
            Link(node, anchor);
            if (parent != null)
            {
                Link(parent, node);
            }
            else
            {
                this.head = node;
            }
        }
        else
        {
            if (this.tail != null)
            {
                Link(this.tail, node);
            }
            else
            {
                this.head = node;
            }

            this.tail = node;
        }

        node.SetSegmentList(this);
    }

    /// <summary>
    /// Removes first through last, which must be in this list with first not after last; the
    /// removed nodes keep their own links.
    /// </summary>
    internal void Unlink(PathSegmentNode first, PathSegmentNode last)
    {
        if (first == this.head)
        {
            if (last == this.tail)
            {
                this.head = null;
                this.tail = null;
                return;
            }

            this.head = last.GetNext();
            this.head.SetParent(null);
            return;
        }

        if (last == this.tail)
        {
            this.tail = first.GetParent();
            this.tail.SetNext(null);
            return;
        }

        Link(first.GetParent(), last.GetNext());
    }

    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (PathSegmentNode segment = this.head; segment != null; segment = segment.GetNext())
        {
            stringBuilder.Append(segment.GetText());
        }

        return stringBuilder.ToString();
    }

    internal void WriteTo(System.IO.StreamWriter writer)
    {
        for (PathSegmentNode segment = this.head; segment != null; segment = segment.GetNext())
        {
            writer.Write(segment.GetText());
        }

        writer.Flush();
    }

    internal PathSegmentNode GetHead()
    {
        return this.head;
    }

    internal PathSegmentNode GetTail()
    {
        return this.tail;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Stops after the first read that returns fewer than 2048 characters; an empty reader leaves
    /// head and tail null.
    /// </summary>
    private void ReadFrom(System.IO.StreamReader reader)
    {
        char[] array = new char[2048];
        int count;
        do
        {
            count = reader.Read(array, 0, 2048);
            if (count != 0)
            {
                this.InsertAfter(new PathSegmentNode(new string(array, 0, count)), null);
            }
        }
        while (count == 2048);
    }
    #endregion

    #region Static Methods
    private static void Link(PathSegmentNode previous, PathSegmentNode next)
    {
        next.SetParent(previous);
        previous.SetNext(next);
    }
    #endregion
}
