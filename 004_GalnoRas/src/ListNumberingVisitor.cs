/*
 * Walks a document and, for each list paragraph, swaps its list for one kept per level in state
 * keyed by list id. MarkLevelUsed and ResetLevels push and pop a level stack whose top
 * GetCurrentLevel reads, so they must stay paired and a level must be on the stack whenever a list
 * paragraph is visited. A paragraph with CustomNodeId 1 makes its level switch to a new copy of a
 * list, and the marker is then reset to 0.
 */
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed partial class ListNumberingVisitor : ListVisitorBase
{
    private ListNumberingVisitor()
    {
    }

    internal static void Process(Document document)
    {
        document.Accept(new ListNumberingVisitor());
    }

    public override VisitorAction VisitParagraphStart(Paragraph paragraph)
    {
        List list;
        int listId;
        // Paragraphs outside a list, or whose list id is 0, are left unchanged.
        if ((list = paragraph.ListFormat.List) == null || (listId = list.ListId) == 0)
        {
            return VisitorAction.Continue;
        }
        ListNumberingVisitor.ListState state = GetState(list);
        List levelList = GetLevelList(paragraph, state);
        // The list is reassigned only when the level's list differs, so paragraphs already
        // pointing to it are not rewritten.
        if (levelList.ListId != listId)
        {
            paragraph.ListFormat.List = levelList;
        }
        // The marker is consumed here, so only this visit acts on it.
        if (paragraph.CustomNodeId == 1)
        {
            paragraph.CustomNodeId = 0;
        }
        return VisitorAction.Continue;
    }

    protected override void MarkLevelUsed(ListVisitorBase.ListLevel listLevel)
    {
        levels.Push((int)listLevel);
    }

    protected override void ResetLevels()
    {
        levels.Pop();
    }

    private ListNumberingVisitor.ListState GetState(List list)
    {
        int listId = list.ListId;
        ListNumberingVisitor.ListState state;
        // A state is created once per list id and reused for later paragraphs of the same list; a
        // null lookup result is taken to mean the id is not yet stored.
        if ((state = states[listId]) == null)
        {
            state = new ListNumberingVisitor.ListState(list);
            states.Add(listId, state);
        }
        return state;
    }

    private List GetLevelList(Paragraph paragraph, ListNumberingVisitor.ListState entry)
    {
        List[] array = entry.bruv();
        List list;
        // The first paragraph at a level fills the slot from bruu; after that, a paragraph marked
        // with CustomNodeId 1 replaces the slot with a copy added to the document's lists, so the
        // following paragraphs at that level use the copy.
        if ((list = array[(int)GetCurrentLevel()]) == null)
        {
            list = entry.bruu();
            array[(int)GetCurrentLevel()] = list;
        }
        else if (paragraph.CustomNodeId == 1)
        {
            list = paragraph.Document.Lists.AddCopy(entry.bruu());
            array[(int)GetCurrentLevel()] = list;
        }
        return list;
    }

    private ListVisitorBase.ListLevel GetCurrentLevel()
    {
        return (ListVisitorBase.ListLevel)levels.Peek();
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntKeyDictionary<ListNumberingVisitor.ListState> states = new IntKeyDictionary<ListNumberingVisitor.ListState>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntStack levels = new IntStack();

    private sealed partial class ListState
    {
        internal ListState(List list)
        {
            this.list = list;
        }

        private readonly List list;

        /// <summary>
        /// One slot per level, sized by ListVisitorBase.bxgo, so every level value used as an index
        /// must stay below it.
        /// </summary>
        private readonly List[] levelLists = new List[ListVisitorBase.bxgo];
    }
}
