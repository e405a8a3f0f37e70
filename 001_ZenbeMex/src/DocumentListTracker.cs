/// <summary>
/// Follows node-visit notifications to collect list facts for one section at a time. A Section
/// notification captures the document once, clears per-section state and records whether the
/// section starts or ends its group. Body and HeaderFooter notifications switch whether later
/// paragraphs and runs count as body content. Paragraphs feed two results: a sticky document-wide
/// flag, set when a paragraph's list shares a definition with any style's list, and the nonzero
/// body revision ids stored under key 1120. The first and last content nodes and the paragraph
/// collection are computed lazily from the current body.
/// </summary>
internal sealed class DocumentListTracker : INodeObserver {
    private bool sectionStarted;
    private bool sectionEnded;
    private ZenbeMex.Run currentRun;
    private bool hasListsInDocument;
    private bool isInBody;
    private UniqueSet<int> styleListIds;
    private ZenbeMex.DocumentBase document;
    private ZenbeMex.Body body;
    private ZenbeMex.Node firstNode;
    private ZenbeMex.Node lastNode;
    private ZenbeMex.NodeCollection paragraphs;
    private readonly UniqueSet<int> listIds = new UniqueSet<int>();
    public DocumentListTracker() {
    }
    public void NodeChanged(ZenbeMex.Node source, ZenbeMex.Node node) {
        ZenbeMex.NodeType nodeType = node.NodeType;
        switch (nodeType) {
        // A Section must arrive before any Paragraph, since the list lookups below use document.
        case ZenbeMex.NodeType.Section:
            if (document == null) {
                document = ((ZenbeMex.Section)source).Document;
            }
            // Reset leaves currentRun, hasListsInDocument and styleListIds alone, so those carry
            // across sections.
            Reset();
            SetSectionStarted(((ZenbeMex.Section)source).IsFirstInGroup());
            SetSectionEnded(((ZenbeMex.Section)source).IsLastInGroup());
            return;
        case ZenbeMex.NodeType.Body:
            body = (ZenbeMex.Body)node;
            isInBody = true;
            return;
        case ZenbeMex.NodeType.HeaderFooter:
            isInBody = false;
            return;
        case ZenbeMex.NodeType.Paragraph:
            ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph)source;
            // Once the flag is set it is never cleared, so this lookup stops after the first
            // match.
            if (!HasListsInDocument()) {
                object listId = paragraph.GetParagraphAttributes()[1120];
                if (listId != null) {
                    ZenbeMex.Lists.List list = document.Lists.GetListByListId((int)listId);
                    if (list != null && GetStyleListIds().Contains(list.GetDefinitionId())) {
                        SetHasListsInDocument(true);
                    }
                }
            }
            // Zero is skipped; HasListIds and HasSingleListId count what is collected here.
            if (isInBody) {
                int id = (int)((IRevisionAccessor2)node).GetRevisionId(1120);
                if (id != 0) {
                    listIds.Add(id);
                }
            }
            return;
        case ZenbeMex.NodeType.Run:
            // Keeps the first body run seen; Reset doesn't clear it, so later sections never
            // replace it.
            if (GetCurrentRun() == null && isInBody) {
                SetCurrentRun((ZenbeMex.Run)node);
            }
            return;
        }
    }
    private void Reset() {
        isInBody = false;
        body = null;
        firstNode = null;
        lastNode = null;
        paragraphs = null;
        listIds.Clear();
    }
    /// <summary>
    /// Cached until Reset. With no body seen yet this returns null, and IsTableStart and the
    /// related checks then return false.
    /// </summary>
    internal ZenbeMex.Node GetFirstNode() {
        if (firstNode == null && body != null) {
            firstNode = body.GetFirstContentNode();
        }
        return firstNode;
    }
    internal ZenbeMex.Node GetLastNode() {
        if (lastNode == null && body != null) {
            lastNode = body.GetLastContentNode();
        }
        return lastNode;
    }
    internal bool IsTableStart() {
        return GetFirstNode() != null && GetFirstNode().NodeType == ZenbeMex.NodeType.Table;
    }
    internal bool IsStructuredDocStart() {
        return GetFirstNode() != null && GetFirstNode().NodeType == ZenbeMex.NodeType.StructuredDocumentTag;
    }
    internal bool IsStructuredDocEnd() {
        return GetLastNode() != null && GetLastNode().NodeType == ZenbeMex.NodeType.StructuredDocumentTag;
    }
    internal bool HasListIds() {
        return listIds.GetCount() > 0;
    }
    internal bool HasSingleListId() {
        return listIds.GetCount() == 1;
    }
    internal ZenbeMex.NodeCollection GetParagraphs() {
        if (paragraphs == null && body != null) {
            paragraphs = new ZenbeMex.NodeCollection(body, ZenbeMex.NodeType.Paragraph, true);
        }
        return paragraphs;
    }
    internal bool IsSectionStarted() {
        return sectionStarted;
    }
    private void SetSectionStarted(bool value) {
        sectionStarted = value;
    }
    internal bool IsSectionEnded() {
        return sectionEnded;
    }
    private void SetSectionEnded(bool value) {
        sectionEnded = value;
    }
    internal ZenbeMex.Run GetCurrentRun() {
        return currentRun;
    }
    private void SetCurrentRun(ZenbeMex.Run run) {
        currentRun = run;
    }
    /// <summary>
    /// Built once from every style's key-1120 list, storing each distinct definition id; styles
    /// changed after the first call aren't picked up.
    /// </summary>
    private UniqueSet<int> GetStyleListIds() {
        if (styleListIds == null) {
            styleListIds = new UniqueSet<int>();
            foreach (ZenbeMex.Style style in document.Styles) {
                object listId = style.GetParagraphAttributes()[1120];
                if (listId != null) {
                    ZenbeMex.Lists.List list = document.Lists.GetListByListId((int)listId);
                    if (list != null && !styleListIds.Contains(list.GetDefinitionId())) {
                        styleListIds.Add(list.GetDefinitionId());
                    }
                }
            }
        }
        return styleListIds;
    }
    internal bool HasListsInDocument() {
        return hasListsInDocument;
    }
    private void SetHasListsInDocument(bool value) {
        hasListsInDocument = value;
    }
}
