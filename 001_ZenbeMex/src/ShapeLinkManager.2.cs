/*
 * Keeps track of which story each layout node belongs to and keeps chains of linked text-box
 * shapes consistent. AttachNodes records a run of nodes in a per-story state and, when the run's
 * end node is a linked shape, files it by markup language. DetachNode undoes this: it logs the
 * removal, clears border markers, unlinks the shape from its chain and frame, and drops it from
 * its story. LinkVmlShapes and LinkDrawingMLShapes build chains from shape ids. NormalizeChains
 * removes empty links from inside chains and rejects circular nesting by throwing.
 * ResetDocumentLinks resolves links before the main story is relaid out.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ShapeLinkManager
{
    [ZenbeMex.XAttr.LinkAttribute]
    private Document4 document;

    /// <summary>
    /// Maps each story to its attach/remove state. The map may be null, and HasStoryStates reports
    /// whether it exists.
    /// </summary>
    private Dictionary<BlockParent, StoryState> storyStates;

    /// <summary>
    /// RegisterChange pushes one entry and ClearChanges pops a single entry.
    /// </summary>
    private readonly TwoBitStack changeLog = new TwoBitStack();

    /// <summary>
    /// Each tracked shape goes into this set or drawingMLShapes, never both. UnlinkShape checks
    /// both sets when removing a shape.
    /// </summary>
    private readonly UniqueSet<LinkedShape> vmlShapes = new UniqueSet<LinkedShape>();

    private readonly UniqueSet<LinkedShape> drawingMLShapes = new UniqueSet<LinkedShape>();

    /// <summary>Initializes a new instance for the given document.</summary>
    /// <param name="document">The document whose shape links are managed.</param>
    internal ShapeLinkManager(Document4 document)
    {
        this.document = document;
    }

    /// <summary>Attaches the nodes of a range to the story that owns them.</summary>
    /// <param name="range">The range to attach.</param>
    internal void LinkStoryRange(NodeRange2 range)
    {
        BlockParent story = this.ResolveStory(range.GetStart(), range.GetStoryType(), range.GetOwner());
        // The story is the start node's own block parent when it has one. Only when it has none
        // are the range's story type and owner used.
        this.AttachNodes(range.GetStart(), range.GetEnd(), story);
    }

    /// <summary>Attaches a run of nodes to a story.</summary>
    /// <param name="start">The first node.</param>
    /// <param name="end">The last node.</param>
    /// <param name="story">The story of the nodes.</param>
    internal void AttachNodes(LayoutEntity start, LayoutEntity end, BlockParent story)
    {
        GetStoryState(story).Attach(start, end);
        // Only the end node of the run is checked as a possible shape.
        this.TrackShape(end);
    }

    private void TrackShape(LayoutEntity node)
    {
        // Only nodes of entity kind 25604 are cast to LinkedShape. Every other kind leaves both
        // shape sets unchanged.
        if (node.EntityKind != 25604)
        {
            return;
        }

        LinkedShape shape = (LinkedShape)node;
        ZenbeMex.Drawing.Shape drawingShape = shape.GetShape() as ZenbeMex.Drawing.Shape;
        if (drawingShape == null)
        {
            return;
        }

        // Any markup other than VML, including DrawingML, goes into the DrawingML set.
        if (drawingShape.MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Vml)
        {
            this.vmlShapes.Add(shape);
        }
        else
        {
            this.drawingMLShapes.Add(shape);
        }
    }

    /// <summary>Detaches a node from its story.</summary>
    internal void DetachNode(LayoutEntity node)
    {
        // Releasing comes first, while the node still belongs to its story state, because the
        // border reset reads the node's block parent and its container.
        ReleaseNode(node);
        GetStoryState(node.GetBlockParent()).Remove(node);
    }

    private void ReleaseNode(LayoutEntity node)
    {
        this.LogRemoval(node);
        ResetStoryBorders(node);
        ResetCommentBorders(node);
        this.UnlinkShape(node);
    }

    private void ResetStoryBorders(LayoutEntity node)
    {
        // Nothing is cleared when the node's story is inactive or the node has no container.
        if (!node.GetBlockParent().IsActive() || !node.HasContainer())
        {
            return;
        }

        // Footnote elements clear their own shading bounds. Paragraph section states clear their
        // owner's bounds, but only for section kinds.
        if (node is FootnoteElement2)
        {
            ClearBorders(node.GetShading());
        }
        else if (node is ParagraphSectionState && CharWidths.IsSectionKind(node.EntityKind))
        {
            ClearBorders((BoundsInfo)node.GetBlockOwner().GetBounds());
        }
    }

    private static void ResetCommentBorders(LayoutEntity node)
    {
        // Only the first comment-story node that has a container clears its shading borders.
        if (!(node is CommentStory comment && node.HasContainer() && comment.IsFirst()))
        {
            return;
        }

        ClearBorders(node.GetShading());
    }

    private void UnlinkShape(LayoutEntity node)
    {
        if (!(node is LinkedShape shape))
        {
            return;
        }

        if (this.vmlShapes.Contains(shape))
        {
            this.vmlShapes.Remove(shape);
        }

        if (this.drawingMLShapes.Contains(shape))
        {
            this.drawingMLShapes.Remove(shape);
        }

        // Page-number field characters inside the shape's text-box story are removed from the
        // document's list, so they do not outlive the shape.
        List<ZenbeMex.Fields.FieldChar> fieldChars = CollectFieldChars(shape);
        for (int i = 0; i < fieldChars.Count; i++)
        {
            this.GetDocument().GetFieldChars().Remove(fieldChars[i]);
        }

        if (shape.HasContainer())
        {
            RemoveFromGrid(shape);
        }

        // Only a shape that is part of a chain needs its frame merged and its neighbours relinked.
        if (shape.GetNext() != null || shape.GetPrevious() != null)
        {
            TextBoxFrame frame = shape.GetFrame(false);
            if (frame != null)
            {
                // A dependent frame hands its children to a neighbour frame, preferring the
                // previous one. That frame's first child becomes this frame's first child, and its
                // last child is taken from this frame only when it had none. The children are then
                // reparented, and the neighbour link is flagged so its layout is recomputed.
                if (!frame.IsIndependent())
                {
                    if (frame.PreviousLink() != null)
                    {
                        if (frame.GetPreviousFrame().GetLastChild() == null)
                        {
                            frame.GetPreviousFrame().SetLastChild(frame.GetLastChild());
                        }

                        frame.GetPreviousFrame().SetFirstChild(frame.GetFirstChild());
                        for (LayoutEntity2 child = frame.GetFirstChild(); child != null; child = child.NextSibling())
                        {
                            child.SetContainer(frame.GetPreviousFrame());
                        }

                        frame.PreviousLink().SetFlag(ChangeFlags.LayoutChanged);
                    }
                    else
                    {
                        // This mirrors the previous-frame case toward the next frame: the last
                        // child is always taken, the first child only when missing, and
                        // reparenting walks backward from the last child.
                        if (frame.GetNextFrame().GetFirstChild() == null)
                        {
                            frame.GetNextFrame().SetFirstChild(frame.GetFirstChild());
                        }

                        frame.GetNextFrame().SetLastChild(frame.GetLastChild());
                        for (LayoutEntity2 child = frame.GetLastChild(); child != null; child = child.PreviousSibling())
                        {
                            child.SetContainer(frame.GetNextFrame());
                        }

                        frame.NextLink().SetFlag(ChangeFlags.LayoutChanged);
                    }

                    frame.GetBlockParent().SetPrimary(false);
                }

                // Whether or not the frame is independent, it is detached and the shape no longer
                // refers to it.
                frame.Detach();
                shape.SetFrame((TextBoxFrame)null);
            }

            // These steps splice the shape out of its chain: with A<->B<->C, removing B leaves
            // A<->C, and B has no links left.
            if (shape.GetPrevious() != null)
            {
                shape.GetPrevious().SetNext(shape.GetNext());
            }

            if (shape.GetNext() != null)
            {
                shape.GetNext().SetPrevious(shape.GetPrevious());
            }

            shape.SetPrevious((LinkedShape)null);
            shape.SetNext((LinkedShape)null);
        }
    }

    /// <summary>
    /// Removes the node from a grid tracker when one can be found. Table-kind nodes use the tracker
    /// of their page, and row-kind nodes use the grid of the nearest cell ancestor. Other kinds, or
    /// a missing page or cell, leave everything as it is.
    /// </summary>
    private static void RemoveFromGrid(LayoutEntity node)
    {
        GridBuilder grid = null;
        switch (TableHelper2.ClassifyKind(node))
        {
            case NodeKind6.Table:
                {
                    PageNode page = node.AsPage();
                    if (page != null)
                    {
                        grid = page.TrackerOrCreate(false);
                    }

                    break;
                }
            case NodeKind6.Row:
                {
                    CellNode cell = (CellNode)node.FindAncestor(LayoutElementKinds.Cell);
                    if (cell != null)
                    {
                        grid = cell.GetGrid(false);
                    }

                    break;
                }
        }

        if (grid != null)
        {
            grid.Remove(node);
        }
    }

    /// <summary>
    /// Returns an empty list when the shape has no text-box story. Otherwise it collects the field
    /// character of every page-number field marker in that story.
    /// </summary>
    private static List<ZenbeMex.Fields.FieldChar> CollectFieldChars(LinkedShape shape)
    {
        TextboxStory story = shape.GetLineBox(false);
        List<ZenbeMex.Fields.FieldChar> list = new List<ZenbeMex.Fields.FieldChar>();
        if (story != null)
        {
            IList<IList<FieldMarker>> markerGroups = Document4.GetFieldMarkers(story);
            for (int i = 0; i < markerGroups.Count; i++)
            {
                IList<FieldMarker> markers = markerGroups[i];
                for (int j = 0; j < markers.Count; j++)
                {
                    FieldMarker marker = markers[j];
                    if (FieldTypes.IsPageNumberField(marker.GetFieldType()))
                    {
                        list.Add(marker.GetFieldChar());
                    }
                }
            }
        }

        return list;
    }

    /// <summary>Links VML text box shapes into chains.</summary>
    private void LinkVmlShapes()
    {
        // Each slot holds either the shape with that id, or an int naming the id of a shape that
        // pointed to this id before this one was seen. For example, shape 5 with next id 7 is seen
        // first: slot 5 gets the shape and slot 7 gets the int 5. When shape 7 arrives, it finds 5
        // and links 5->7.
        IndexedList<object> shapesById = new IndexedList<object>();
        foreach (LinkedShape item in this.vmlShapes)
        {
            ZenbeMex.Drawing.Shape drawingShape = (ZenbeMex.Drawing.Shape)item.GetShape();
            int id = drawingShape.GetShapeId();
            object entry = shapesById[id];
            if (entry is int)
            {
                int previousId = (int)entry;
                LinkedShape previous = (LinkedShape)shapesById[previousId];
                previous.SetNext(item);
                item.SetPrevious(previous);
            }

            // When a shape is already stored under this id, the first one is kept.
            if (!(entry is LayoutEntity))
            {
                shapesById[id] = item;
            }

            // If the next shape has already been seen, the two are linked now. Otherwise a forward
            // reference is left, unless the next id is 0, which means there is no next shape.
            entry = shapesById[drawingShape.GetNextShapeId()];
            if (entry != null)
            {
                LinkedShape next = (LinkedShape)entry;
                next.SetPrevious(item);
                item.SetNext(next);
            }
            else if (drawingShape.GetNextShapeId() != 0)
            {
                shapesById[drawingShape.GetNextShapeId()] = id;
            }
        }
    }

    /// <summary>Links DrawingML text box shapes into chains.</summary>
    private void LinkDrawingMLShapes()
    {
        // Groups are keyed by the text-box id when it is positive, and otherwise by the link group
        // id. Within a group, a shape with a positive text-box id is keyed as int.MinValue, the
        // smallest int, and any other shape by its link sequence number.
        IndexedList<IndexedList2<LinkedShape>> groups = new IndexedList<IndexedList2<LinkedShape>>();
        foreach (LinkedShape item in this.drawingMLShapes)
        {
            ZenbeMex.Drawing.Shape drawingShape = (ZenbeMex.Drawing.Shape)item.GetShape();
            if (drawingShape.HasTextboxLink())
            {
                int key = ((drawingShape.GetTextboxId() <= 0) ? drawingShape.GetLinkGroupId() : drawingShape.GetTextboxId());
                if (!groups.ContainsKey(key))
                {
                    groups.Add(key, new IndexedList2<LinkedShape>());
                }

                groups[key][(drawingShape.GetTextboxId() <= 0) ? drawingShape.GetLinkSequence() : int.MinValue] = item;
            }
        }

        foreach (IndexedList2<LinkedShape> group in groups.Values())
        {
            // A group with only one shape forms no chain and is skipped.
            if (group.Count() <= 1)
            {
                continue;
            }

            // Each entry is linked to the one after it in GetAt order, so a group of three gives
            // 0<->1<->2.
            for (int i = 0; i < group.Count() - 1; i++)
            {
                LinkedShape current = group.GetAt(i);
                LinkedShape next = group.GetAt(i + 1);
                current.SetNext(next);
                next.SetPrevious(current);
            }
        }
    }

    private static void NormalizeChains(UniqueSet<LinkedShape> shapes)
    {
        // Starts walking from the head of every linked shape. The set ensures that each chain is
        // walked only once, even though many of its members share the same head.
        UniqueSet<LinkedShape> heads = new UniqueSet<LinkedShape>();
        foreach (LinkedShape item in shapes)
        {
            if (item.IsLinked())
            {
                heads.Add(item.GetHead());
            }
        }

        foreach (LinkedShape head in heads)
        {
            LinkedShape current = head;
            while (current != null)
            {
                // Non-empty shapes and unlinked shapes are passed over.
                if (!current.IsEmpty() || (current.GetPrevious() == null && current.GetNext() == null))
                {
                    current = current.GetNext();
                    continue;
                }

                // An empty middle shape E in P<->E<->N leaves P<->N, and E loses both links.
                // Current moves to N, so N itself is checked on the next pass.
                if (current.GetNext() != null)
                {
                    current = current.GetNext();
                    current.SetPrevious(current.GetPrevious().GetPrevious());
                    current.GetPrevious().GetNext().SetPrevious((LinkedShape)null);
                    current.GetPrevious().GetNext().SetNext((LinkedShape)null);
                    current.GetPrevious().SetNext(current);
                }
                else
                {
                    // An empty tail shape is cut off its previous shape, which ends the walk of
                    // this chain.
                    current.GetPrevious().SetNext((LinkedShape)null);
                    current.SetPrevious((LinkedShape)null);
                    current = null;
                }
            }
        }

        CheckCircularLinks(shapes);
    }

    private static void CheckCircularLinks(IEnumerable<LinkedShape> shapes)
    {
        // Numbers each chain starting from 1, by walking from its head, so every linked shape maps
        // to the number of its chain.
        int chain = 1;
        Dictionary<LinkedShape, int> chainIds = new Dictionary<LinkedShape, int>();
        foreach (LinkedShape item in shapes)
        {
            if (!item.IsLinked() || chainIds.ContainsKey(item))
            {
                continue;
            }

            for (LinkedShape shape = item.GetHead(); shape != null; shape = shape.GetNext())
            {
                chainIds.Add(shape, chain);
            }

            chain++;
        }

        // A chain depends on the chain of the shape whose text box contains it. Shapes outside a
        // text-box story, or whose source shape is not a drawing shape, add no dependency.
        Dictionary<int, IntList> dependencies = new Dictionary<int, IntList>();
        foreach (KeyValuePair<LinkedShape, int> entry in chainIds)
        {
            chain = entry.Value;
            TextboxStory story = entry.Key.GetBlockParent() as TextboxStory;
            if (story == null || !(story.GetSourceShape().GetShape() is ZenbeMex.Drawing.Shape))
            {
                continue;
            }

            IntList list;
            if (dependencies.ContainsKey(chain))
            {
                list = dependencies[chain];
            }
            else
            {
                list = new IntList();
                dependencies.Add(chain, list);
            }

            int sourceChain = chainIds[story.GetSourceShape()];
            if (!list.Contains(sourceChain))
            {
                list.Add(sourceChain);
            }
        }

        // Merges dependencies transitively until no list grows. It throws when a chain ends up
        // depending on itself. For example, if chain 1 sits inside chain 2 and chain 2 sits inside
        // chain 1, the list for 1 becomes [2, 1], and the method throws.
        bool changed = true;
        while (changed)
        {
            changed = false;
            foreach (KeyValuePair<int, IntList> entry in dependencies)
            {
                chain = entry.Key;
                IntList list = entry.Value;
                foreach (int dependency in list.GetItems())
                {
                    if (!dependencies.ContainsKey(dependency))
                    {
                        continue;
                    }

                    int countBefore = list.Count();
                    foreach (int nested in dependencies[dependency].GetItems())
                    {
                        if (!list.Contains(nested))
                        {
                            list.Add(nested);
                        }
                    }

                    if (list.Contains(chain))
                    {
                        throw new Exception(StringTable2.Lookup(-2077218858));
                    }

                    changed |= countBefore < list.Count();
                }
            }
        }
    }

    /// <summary>Resolves the shape links and marks the note and comment stories.</summary>
    /// <param name="page">The node to relayout the main story from.</param>
    internal void ResetDocumentLinks(PageNode page)
    {
        // Links are resolved before the main story is relaid out from the page node. The footnote,
        // endnote and comment stories are then marked primary.
        this.ResolveLinks();
        this.GetDocument().GetMainStory().Relayout(page);
        this.MarkStory(ZenbeMex.StoryType.Footnotes);
        this.MarkStory(ZenbeMex.StoryType.Endnotes);
        this.MarkStory(ZenbeMex.StoryType.Comments);
    }

    /// <summary>Gets the change log.</summary>
    internal TwoBitStack GetChangeLog()
    {
        return this.changeLog;
    }

    internal void RegisterChange(int change)
    {
        this.changeLog.Push(change);
    }

    internal void ClearChanges()
    {
        this.changeLog.Pop();
    }

    internal Document4 GetDocument()
    {
        return this.document;
    }

    private void MarkStory(ZenbeMex.StoryType storyType)
    {
        BlockParent story = this.GetDocument().GetStory(storyType, false);
        // A story of that type may not exist, and then nothing is marked.
        story?.SetPrimary(true);
    }

    private bool HasStoryStates()
    {
        return storyStates != null;
    }

    /// <summary>
    /// Gets the story that owns the node, or the document story of the given type.
    /// </summary>
    /// <returns>The owner story.</returns>
    private BlockParent ResolveStory(LayoutEntity node, ZenbeMex.StoryType storyType, LayoutEntity owner)
    {
        // The node's own block parent always takes priority over the story type. For example, a
        // node that already sits in a text-box story ignores a MainText type.
        if (node != null && node.GetBlockParent() != null)
        {
            return node.GetBlockParent();
        }

        switch (storyType)
        {
            case ZenbeMex.StoryType.MainText:
                return GetDocument().GetMainStory();
            case ZenbeMex.StoryType.Comments:
                return GetDocument().GetCommentStory();
            case ZenbeMex.StoryType.Footnotes:
                return GetDocument().GetFootnoteStory();
            case ZenbeMex.StoryType.Endnotes:
                return GetDocument().GetEndnoteStory();
            case ZenbeMex.StoryType.Textbox:
                // Text-box and header/footer stories are reached through the owner, so the owner
                // must be given. The text-box story is taken from the owner's line box, and
                // header/footer stories from the owner's span data.
                ArgumentGuard.Require((object)owner, StringTable2.Lookup(-2076936298));
                return owner.GetLineBox(true);
            case ZenbeMex.StoryType.EvenPagesHeader:
            case ZenbeMex.StoryType.EvenPagesFooter:
            case ZenbeMex.StoryType.PrimaryHeader:
            case ZenbeMex.StoryType.PrimaryFooter:
            case ZenbeMex.StoryType.FirstPageHeader:
            case ZenbeMex.StoryType.FirstPageFooter:
                ArgumentGuard.Require((object)owner, StringTable2.Lookup(-2076936298));
                return owner.GetSpanData().GetHeaderFooter(GetDocument(), storyType, true);
            case ZenbeMex.StoryType.FootnoteSeparator:
            case ZenbeMex.StoryType.FootnoteContinuationSeparator:
            case ZenbeMex.StoryType.FootnoteContinuationNotice:
            case ZenbeMex.StoryType.EndnoteSeparator:
            case ZenbeMex.StoryType.EndnoteContinuationSeparator:
            case ZenbeMex.StoryType.EndnoteContinuationNotice:
                // Separator and continuation stories are looked up by type in the document's
                // separator table.
                return GetDocument().GetSeparatorStories()[storyType];
            default:
                // Any other story type throws InvalidOperationException.
                throw new InvalidOperationException(StringTable2.Lookup(-2077218845));
        }
    }

    /// <summary>Detaches the nodes from the last span of the context back to the enclosing block.</summary>
    /// <param name="context">The context.</param>
    private static void DetachFieldNodes(DocumentContext8 context)
    {
        // The walk uses a clone of the owner's enumerator and starts at the last span of the
        // context's last paragraph.
        TreeEnumerator enumerator = context.GetOwner().GetTreeEnumerator().Clone();
        enumerator.SetCurrent(((ParagraphBox)context.GetLast()).GetLastSpan());
        List<IVersionable> nodes = new List<IVersionable>();
        // The do-while always includes the last span. The walk stops when it moves onto a
        // block-kind node, which is itself not collected.
        do
        {
            nodes.Add(enumerator.Current());
        }
        while (enumerator.MovePrevious() && !CharWidths.IsBlockKind(((LayoutEntity)enumerator.Current()).EntityKind));
        ShapeLinkManager manager = context.GetDocument().GetShapeLinkManager();
        // Nodes were collected backward, so iterating in reverse detaches them in document order,
        // from the earliest node to the last span.
        for (int index = nodes.Count - 1; index >= 0; index--)
        {
            manager.DetachNode((LayoutEntity)nodes[index]);
        }
    }

    /// <summary>Clears the start and end borders of the nodes marked by the given bounds.</summary>
    /// <param name="bounds">The bounds.</param>
    private static void ClearBorders(BoundsInfo bounds)
    {
        // Clears the start and end borders of every node whose marker is this bounds. The walk
        // stops at the first other node whose marker is the end marker, or at the end of the list
        // if there is no such node.
        PageNode node = bounds.GetFirstNode();
        while (node != null)
        {
            if (node.GetMarker() == bounds)
            {
                node.SetStartBorder((TableRowLayout)null);
                node.SetEndBorder((TableRowLayout)null);
                node = node.NextNode();
            }
            else
            {
                if (node.GetMarker() == bounds.GetEndMarker())
                {
                    break;
                }

                node = node.NextNode();
            }
        }
    }
}
