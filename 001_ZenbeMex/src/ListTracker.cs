/*
 * Watches a node-by-node replacement pass and records list facts about the current section.
 * Replace switches on the target node's type. A Section resets per-section state and notes whether
 * it has lists or list styles, while Body and HeaderFooter toggle whether later nodes count as
 * body content. A Paragraph may set the header flag and, inside a body, adds its nonzero list id,
 * and the first body Run is kept. The first and last blocks and the paragraph collection are read
 * lazily from the last Body seen and cached until the next Section.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class ListTracker : INodeReplacer
{
    private bool isInList;
    private bool isInListStyle;
    private Run currentRun;
    private bool isInHeader;
    private bool inBody;
    private UniqueSet<int> styleListIds;
    private DocumentBase document;
    private Body body;
    private Node firstNode;
    private Node lastNode;
    private NodeCollection paragraphs;
    private readonly UniqueSet<int> listIds = new UniqueSet<int>();

    public ListTracker()
    {
    }

    public void Replace(Node source, Node target)
    {
        switch (target.NodeType)
        {
            case NodeType.Section:
                Section section = (Section)source;
                // The document is taken from the first Section only. It is needed before any
                // Paragraph arrives, because GetStyleListIds reads its styles and lists.
                if (document == null)
                {
                    document = section.Document;
                }
                // ResetState leaves isInHeader, currentRun and the style list cache untouched, so
                // these carry over into later sections.
                ResetState();
                SetInList(section.HasLists());
                SetInListStyle(section.HasListStyles());
                return;
            case NodeType.Body:
                body = (Body)target;
                inBody = true;
                return;
            case NodeType.HeaderFooter:
                inBody = false;
                return;
            case NodeType.Paragraph:
                Paragraph paragraph = (Paragraph)source;
                // Once set, the header flag stays set: the shown code only ever sets it to true.
                if (!IsInHeader())
                {
                    object listId = paragraph.GetParaAttrs()[1120];
                    if (listId != null)
                    {
                        List list = document.Lists.GetListByListId((int)listId);
                        // The paragraph matches when its list's definition id is also used by a
                        // list that some style names in its paragraph attributes.
                        if (list != null && GetStyleListIds().Contains(list.GetListDefId()))
                        {
                            SetInHeader(true);
                        }
                    }
                }
                if (!inBody)
                {
                    return;
                }
                // Attribute 1120 is read from the target here but from the source above. An id of
                // 0 is not recorded, so HasListIds and HasSingleListId count only nonzero ids.
                int targetListId = (int)((ILegacyCollection)target).GetLength(1120);
                if (targetListId == 0)
                {
                    return;
                }
                listIds.Add(targetListId);
                return;
            case NodeType.Run:
                // Only the first Run found in a body during the whole pass is kept, since
                // ResetState does not clear it.
                if (GetCurrentRun() == null && inBody)
                {
                    SetCurrentRun((Run)target);
                }
                return;
        }
    }

    private void ResetState()
    {
        inBody = false;
        body = null;
        firstNode = null;
        lastNode = null;
        paragraphs = null;
        listIds.Clear();
    }

    internal Node GetFirstNode()
    {
        // Cached after the first lookup; ResetState clears the cache when a new Section arrives.
        if (firstNode == null && body != null)
        {
            firstNode = body.GetFirstBlock();
        }
        return firstNode;
    }

    internal Node GetLastNode()
    {
        if (lastNode == null && body != null)
        {
            lastNode = body.GetLastBlock();
        }
        return lastNode;
    }

    internal bool IsFirstNodeTable()
    {
        return GetFirstNode() != null && GetFirstNode().NodeType == NodeType.Table;
    }

    internal bool IsFirstNodeSdt()
    {
        return GetFirstNode() != null && GetFirstNode().NodeType == NodeType.StructuredDocumentTag;
    }

    internal bool IsLastNodeSdt()
    {
        return GetLastNode() != null && GetLastNode().NodeType == NodeType.StructuredDocumentTag;
    }

    internal bool HasListIds()
    {
        return listIds.Count() > 0;
    }

    internal bool HasSingleListId()
    {
        return listIds.Count() == 1;
    }

    internal NodeCollection GetParagraphs()
    {
        if (paragraphs == null && body != null)
        {
            paragraphs = new NodeCollection((CompositeNode)body, NodeType.Paragraph, true);
        }
        return paragraphs;
    }

    internal bool IsInList()
    {
        return isInList;
    }

    private void SetInList(bool value)
    {
        isInList = value;
    }

    internal bool IsInListStyle()
    {
        return isInListStyle;
    }

    private void SetInListStyle(bool value)
    {
        isInListStyle = value;
    }

    internal Run GetCurrentRun()
    {
        return currentRun;
    }

    private void SetCurrentRun(Run run)
    {
        currentRun = run;
    }

    private UniqueSet<int> GetStyleListIds()
    {
        // Built once on first use from every style's list attribute; it stores list definition
        // ids, not list ids.
        if (styleListIds == null)
        {
            styleListIds = new UniqueSet<int>();
            foreach (Style style in document.Styles)
            {
                object listId = style.GetParaAttrs()[1120];
                if (listId != null)
                {
                    List list = document.Lists.GetListByListId((int)listId);
                    if (list != null && !styleListIds.Contains(list.GetListDefId()))
                    {
                        styleListIds.Add(list.GetListDefId());
                    }
                }
            }
        }
        return styleListIds;
    }

    internal bool IsInHeader()
    {
        return isInHeader;
    }

    private void SetInHeader(bool value)
    {
        isInHeader = value;
    }
}
