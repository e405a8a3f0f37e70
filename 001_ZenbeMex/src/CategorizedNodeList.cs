/*
 * Keeps Glyph2 nodes in the base NodeSequence and also files each one into one of four side lists,
 * chosen by its fill mode: header, footer, footnote or endnote. Nodes of any other fill mode go
 * only into the base sequence. The side lists are read as fresh array copies or through the Has
 * and GetFirst helpers. RebuildOrder reorders only the base items and leaves the side lists in
 * insertion order. The two counts are fixed at construction: the footnote and endnote counts
 * passed to the four-argument constructor, or 0 otherwise.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed class CategorizedNodeList : NodeSequence<Glyph2>
{
    private int extraCount;
    private int lastCount;
    private readonly List<Glyph2> startNodes;
    private readonly List<Glyph2> endNodes;
    private readonly List<Glyph2> bookmarkNodes;
    private readonly List<Glyph2> tableNodes;
    public CategorizedNodeList()
    {
        startNodes = new List<Glyph2>();
        endNodes = new List<Glyph2>();
        bookmarkNodes = new List<Glyph2>();
        tableNodes = new List<Glyph2>();
    }
    /// <summary>
    /// The four counts only size the lists at first and do not limit them. The footnote and endnote
    /// counts are also kept as ExtraCount and LastCount.
    /// </summary>
    public CategorizedNodeList(int headerCount, int footerCount, int footnoteCount, int endnoteCount)
    {
        startNodes = new List<Glyph2>(headerCount);
        endNodes = new List<Glyph2>(footerCount);
        bookmarkNodes = new List<Glyph2>(footnoteCount);
        tableNodes = new List<Glyph2>(endnoteCount);

        SetExtraCount(footnoteCount);
        SetLastCount(endnoteCount);
    }
   
    public override void Accept(NodeVisitor4 visitor)
    {
        // The visitor's Enter runs before the base visits the children, and Leave runs after.
        visitor.Enter(this);
        base.Accept(visitor);
        visitor.Leave(this);
    }
    /// <summary>
    /// Every node reaches base.AddNode, whatever its fill mode, and the caller gets the value the
    /// base returns. The switch only adds the extra filing into a side list.
    /// </summary>
    public override int AddNode(Glyph2 child)
    {
        FillMode2 type = child.GetFillMode();

        switch (type)
        {
            case FillMode2.Header:
                startNodes.Add(child);break;
            case FillMode2.Footer:
                endNodes.Add(child);break;
            case FillMode2.Footnote:
                bookmarkNodes.Add(child);break;
            case FillMode2.Endnote:
                tableNodes.Add(child);break;
        }
        
        return base.AddNode(child);
    }
    /// <summary>
    /// Returns the value from the last AddNode call, or -1 for an empty array. A null array throws
    /// NullReferenceException when Length is read.
    /// </summary>
    public int AddRange(Glyph2[] nodes)
    {
        int id = -1;
        if (nodes.Length != 0)
        {
            for (int x = 0; x < nodes.Length; x++)
            {
                id = AddNode(nodes[x]);
            }
        }
        return id;
    }
    public void RebuildOrder(ChangeSet changes)
    {
        // An empty sequence returns early, before any comparer or buffer is built.
        if (GetItems().Count == 0)
            return;
        SortItems(new ChangeOrderComparer(changes));
        NodeBuffer buffer = new NodeBuffer();
        NodeCopier copier = new NodeCopier();
        copier.Copy(buffer, GetItems());
        // The items are cleared after they are copied into the buffer, so that copying back gives
        // each item once rather than twice.
        GetItems().Clear();
        copier.Copy(GetItems(), buffer);
    }
    public Glyph2[] GetStartNodes()
    {
        return startNodes.ToArray();
    }
    public Glyph2[] GetEndNodes()
    {
        return endNodes.ToArray();
    }
    public Glyph2[] GetBookmarkNodes()
    {
        return bookmarkNodes.ToArray();
    }
    public int GetExtraCount()
    {
        return extraCount;
    }

    private void SetExtraCount(int id)
    {
        extraCount = id;
    }

    public Glyph2[] GetTableNodes()
    {
        return tableNodes.ToArray();
    }
    public int GetLastCount()
    {
        return lastCount;
    }

    private void SetLastCount(int id)
    {
        lastCount = id;
    }

    public bool HasStartNodes()
    {
        return startNodes.Count>0;
    }

    public bool HasEndNodes()
    {
        return endNodes.Count>0;
    }

    public bool HasTableNodes()
    {
        return tableNodes.Count > 0;
    }

    /// <summary>
    /// Gives the brush of the first header node in the order the nodes were added, or null when no
    /// header was added. It is not affected by RebuildOrder.
    /// </summary>
    public Brush2 GetFirstStartValue()
    {
        if (!HasStartNodes())
            return null;
        return startNodes[0].GetBrush();
    }

    public Brush2 GetFirstEndValue()
    {
        if (!HasEndNodes())
            return null;
        return endNodes[0].GetBrush();
    }
}
