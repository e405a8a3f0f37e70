/*
 * Builds a node tree under one root from a stream of calls: text writes, level changes, breaks,
 * shapes, sections and spanned cells. mCurrent is the insertion cursor. Most operations first
 * climb it out of run, group or leveled nodes, then attach a new node under it and often move onto
 * that node. Every created node is also kept in one of four flat lists, which BuildTree numbers
 * and hands to a DocumentModel with the root once all events are in. Sections push a slot onto
 * mCells, and a pending group and pending run are created lazily, reused, then either kept by a
 * flush or detached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Builds a node tree from a sequence of text and structure events.
/// </summary>
internal sealed class ContentTreeBuilder
{
    #region Fields
    /// <summary>
    /// Root of the tree; set once in the constructor, and AddBoundaryMarker and AddNamedElement
    /// attach to it directly, whatever the cursor.
    /// </summary>
    private readonly DocumentRoot mRoot;
    /// <summary>
    /// Insertion cursor: new nodes become its children, and climbing uses the dgdg() links that
    /// Detach also treats as the parent.
    /// </summary>
    private INode2 mCurrent;
    /// <summary>
    /// Line of the last AddRunWithStyle call. Zero means no positioned line is open, so
    /// MoveToPosition pops by level and a control character closes the run instead of appending a
    /// marker; ResetToContainer sets it back to zero.
    /// </summary>
    private int mLine;
    /// <summary>
    /// Element used as a cell's content, created on first need. It is cleared by FlushPendingGroup,
    /// removed from mElements by EndSection, or detached by CloseActiveElement.
    /// </summary>
    private ElementNode5 mPendingGroup;
    /// <summary>
    /// Reusable run that GetPendingRun resets on each reuse; it stops being pending once TrackRun
    /// records it or its group is flushed.
    /// </summary>
    private ParagraphNode mPendingRun;
    /// <summary>
    /// Counter passed to the factory for each named element, so they are numbered 0, 1, 2 in call
    /// order.
    /// </summary>
    private int mNamedCount;
    /// <summary>
    /// Kind stamped on every node created afterwards; only AddBoundaryMarker changes it.
    /// </summary>
    private NodeKind9 mKind;
    /// <summary>
    /// The four lists keep creation order; SetIndexes numbers each from zero, so removing an item
    /// before BuildTree shifts the indexes of later ones.
    /// </summary>
    private readonly List<ElementNode5> mElements = new List<ElementNode5>();
    private readonly List<ParagraphNode> mRuns = new List<ParagraphNode>();
    private readonly List<BlockNode> mBlocks = new List<BlockNode>();
    private readonly List<ImageNode> mImages = new List<ImageNode>();
    /// <summary>
    /// Position of each group element made by AddRunWithStyle; GetCurrentPosition reads it back.
    /// </summary>
    private readonly Dictionary<INode2, int> mPositions = new Dictionary<INode2, int>();
    /// <summary>
    /// One slot per open section, null until OpenSpan puts a cell there; the top slot is the
    /// current cell.
    /// </summary>
    private readonly Stack<CellNode2> mCells = new Stack<CellNode2>();
    /// <summary>
    /// For each registered level, the runs tracked while it was active; AddNamedElement links its
    /// element to each of them.
    /// </summary>
    private readonly Dictionary<int, List<ParagraphNode>> mLevelRuns = new Dictionary<int, List<ParagraphNode>>();
    /// <summary>
    /// Levels for which TrackRun currently records new runs.
    /// </summary>
    private readonly UniqueSet<int> mActiveLevels = new UniqueSet<int>();
    #endregion

    #region Constructors
    /// <summary>
    /// The cursor starts at the root, so the first nodes attach there.
    /// </summary>
    internal ContentTreeBuilder()
    {
        mRoot = NodeFactory3.boea();
        mCurrent = mRoot;
    }
    #endregion

    #region Finalize
    /// <summary>
    /// Sets element indexes and returns the built model.
    /// </summary>
    internal DocumentModel BuildTree()
    {
        // Blocks are passed to NodeOptimizer before any index is assigned.
        foreach (BlockNode block in mBlocks)
        {
            NodeOptimizer.ciap(block);
        }

        // A pending run that was never used is taken out of mRuns only, so SetIndexes gives it no
        // number.
        if (mPendingRun != null)
        {
            mRuns.Remove(mPendingRun);
            mPendingRun = null;
        }

        // Each list is numbered on its own: three elements get 0, 1, 2 regardless of how many runs
        // exist.
        SetIndexes(mElements);
        SetIndexes(mRuns);
        SetIndexes(mBlocks);
        SetIndexes(mImages);

        TrimRunTexts();
        // Uses the same int setter GetPendingRun uses for the level, for runs whose level is above
        // 9.
        ResetDeepRuns();

        var result = new DocumentModel();
        result.azjk(mRoot);
        result.azjk(mElements);
        result.azjk(mRuns);
        result.azjk(mBlocks);
        result.azjk(mImages);
        result.azjk(NodeFactory3.boeb());
        return result;
    }
    #endregion

    #region Text
    internal void EnsureLevel(int level)
    {
        // Climbs out of groups and runs, then out of leveled nodes at or above the requested
        // level. Outside cells it fills gaps with numbered elements whose names GetLevel parses
        // back. For example, cursor at level 1 and request 4 adds elements for 2 and 3; an
        // unleveled cursor (int.MaxValue) makes numbering start at 0.
        ResetToContainer();
        PopToLevel(level);
        if (IsValidLevel(level) && level > 0 && GetCurrentCell() == null)
        {
            int start = GetLevel(mCurrent);
            for (int i = start != int.MaxValue ? start + 1 : 0; i < level; i++)
            {
                AddElement(StringTable.cgza(1247570080) + i.ToString(), StringTable.cgza(1247021916));
            }
        }
        OpenRun(level);
    }

    internal void AppendSpanMarker(bool skip)
    {
        // The marker goes into the current cell's text unless skip is set or no cell is open.
        if (!skip && GetCurrentCell() != null)
        {
            var cell = GetCurrentCell();
            cell.cosz(cell.cotf() + StringTable.cgza(1247032465));
        }
    }

    internal void AddRunWithStyle(int line, int position, string text, bool isSpacing, int level)
    {
        // Positions the cursor by line and position when a line is open, otherwise by level.
        MoveToPosition(line, position, level);
        if (GetCurrentCell() != null && StringHelper.dwlf(text))
        {
            var cell = GetCurrentCell();
            cell.cosz(cell.cotf() + text + StringTable.cgza(1247032340));
        }
        // A position differing from the nearest group's starts a new group registered in
        // mPositions, so later calls on the same line can pop back to it.
        if (GetCurrentPosition() != position)
        {
            var group = AddElement(StringTable.cgza(1247038764), StringTable.cgza(1247038764));
            mPositions.Add(group, position);
        }
        var run = OpenRun(level);
        run.dgdh(StringTable.cgza(1247570066));
        run.bath(true);
        run.bati(isSpacing);
        run.batm(text);
        // Recording the line makes the next call on the same line pop by position instead of
        // level.
        mLine = line;
    }

    internal void WriteText(string text, ZenbeMex.Font font, string type)
    {
        // Vertical tabs become newlines before the text reaches the cell or any run.
        text = text.Replace('\v', '\n');
        ParagraphNode run = GetCurrentRun();
        if (GetCurrentCell() != null)
        {
            var cell = GetCurrentCell();
            cell.cosz(cell.cotf() + text);
        }
        // Strategies run in order and the first success wins. The whitespace check comes after
        // TryAppendSameStyle, so blank text still extends a run whose text dwlf accepts and is
        // only dropped later.
        if (TryHandleControlChar(run, text))
        {
            return;
        }
        if (TryAppendToLeveledRun(run, text, false))
        {
            return;
        }
        if (TryAppendSameStyle(run, text, font, type))
        {
            return;
        }
        // Whitespace-only text without the marker is dropped here rather than opening a new run.
        if (!text.Contains(StringTable.cgza(1247032465)) && TrimText(text) == string.Empty)
        {
            return;
        }
        if (TryFillEmptyRun(run, text, font, type, null))
        {
            return;
        }
        if (TryWrapRun(run, text, font, type, StringTable.cgza(1247207609)))
        {
            return;
        }
        AddRun(text, font, type, StringTable.cgza(1247207609));
    }

    internal void AppendText(string text)
    {
        // Appends straight to the last run with no style or control-character checks; only without
        // a run does it go through WriteText with the default font.
        ParagraphNode run = GetCurrentRun();
        if (run != null)
        {
            run.bath(run.bath() == null ? text : run.bath() + text);
            return;
        }
        WriteText(text, ZenbeMex.Font.ffwq(), null);
    }

    internal void WriteFormattedText(string text, ZenbeMex.Font font)
    {
        // Unlike WriteText it skips control-character and same-style handling, never drops
        // whitespace, and passes wrap true so leveled runs get the text between fixed delimiters.
        text = text.Replace('\v', '\n');
        ParagraphNode run = GetCurrentRun();
        if (GetCurrentCell() != null)
        {
            var cell = GetCurrentCell();
            cell.cosz(cell.cotf() + text);
        }
        if (TryAppendToLeveledRun(run, text, true))
        {
            return;
        }
        if (TryFillEmptyRun(run, text, font, null, StringTable.cgza(1247251372)))
        {
            return;
        }
        if (TryWrapRun(run, text, font, null, StringTable.cgza(1247251372)))
        {
            return;
        }
        AddRun(text, font, null, StringTable.cgza(1247251372));
    }
    #endregion

    #region Structure
    internal void AddBoundaryMarker(bool first)
    {
        // The name depends on first. Attaching to the root and setting mKind makes every node
        // created later carry the Boundary kind.
        ElementNode5 element = NodeFactory3.boea(
            first ? StringTable.cgza(1247570032) : StringTable.cgza(1247570050),
            StringTable.cgza(1247021916),
            NodeKind9.Boundary);
        mElements.Add(element);
        mRoot.dgde(element);
        mCurrent = element;
        mKind = NodeKind9.Boundary;
    }

    internal void AddParagraphBreak()
    {
        // Levels are popped first so the break element sits outside leveled nodes; the cursor then
        // enters it, and TrackRun ignores runs created beneath it.
        PopAllLevels();
        AddElement(StringTable.cgza(1247570022), StringTable.cgza(1247021916));
    }

    internal void MovePastBoundary()
    {
        // Climbs to the nearest break element and then one step past it; a break element must be
        // above the cursor.
        while (mCurrent.dgdl() != StringTable.cgza(1247570022))
        {
            mCurrent = mCurrent.dgdg();
        }
        mCurrent = mCurrent.dgdg();
    }

    internal void AddShape(string name, byte[] data, double width, double height)
    {
        PopAllLevels();
        // The cursor does not move, so following text becomes a sibling of the image.
        ImageNode image = NodeFactory3.boea(name, data, width, height, mKind);
        mImages.Add(image);
        mCurrent.dgde(image);
    }

    internal void BeginSection()
    {
        // A cell's open pending group is flushed first so the new block starts under a finished
        // group.
        if (GetCurrentCell() != null && mPendingGroup != null)
        {
            FlushPendingGroup();
        }
        PopAllLevels();
        BlockNode block = NodeFactory3.boeb(mKind);
        mBlocks.Add(block);
        mCurrent.dgde(block);
        mCurrent = block;
        // The new slot stays null until OpenSpan supplies a cell, so GetCurrentCell is null right
        // after a section begins.
        mCells.Push(null);
    }

    internal void EndSection()
    {
        // The cursor returns to the parent of the nearest enclosing block.
        mCurrent = GetCurrentBlock().dgdg();
        mCells.Pop();
        // An unflushed pending group is removed from mElements so it receives no index.
        if (mPendingGroup != null)
        {
            mElements.Remove(mPendingGroup);
            mPendingGroup = null;
        }
    }

    internal void IncrementSectionCount()
    {
        // OpenSpan reads this counter as the row count and uses count minus one as the current
        // row.
        BlockNode block = GetCurrentBlock();
        int count = block.cqkh();
        block.cqkg(count + 1);
    }

    internal void OpenSpan(int span, bool reuse, bool flag)
    {
        BlockNode block = GetCurrentBlock();
        // Column is 0 when no cell is open or its cotc is below the counter, otherwise the current
        // cell's cote.
        int row = block.cqkh() - 1;
        int column = GetCurrentCell() == null || GetCurrentCell().cotc() < block.cqkh() ? 0 : GetCurrentCell().cote();
        // With reuse, FindCell may return an earlier cell covering this column, whose span it also
        // updates.
        CellNode2 cell = reuse ? FindCell(block, row, column) : null;
        if (cell == null)
        {
            cell = NodeFactory3.boea(row, column, span, flag);
            block.cqkg().Add(cell);
            // A new cell reaching past the block's cqki value updates the block.
            if (block.cqki() < cell.cote())
            {
                block.cqkh(cell.cote());
            }
        }
        // Content is the shared pending group, attached under the cursor only once per cell.
        if (cell.cotk() == null)
        {
            cell.cosz(GetPendingGroup());
            mCurrent.dgde(cell.cotk());
        }
        mCurrent = cell.cotk();
        ReplaceCurrentCell(cell);
    }

    internal void CloseActiveElement()
    {
        // The cursor goes back to the block; nothing more happens unless the cell's content is the
        // pending group.
        mCurrent = GetCurrentBlock();
        if (GetCurrentCell().cotk() != mPendingGroup)
        {
            return;
        }
        if (HasContent(mPendingGroup))
        {
            FlushPendingGroup();
            return;
        }
        // An empty group is unhooked from the cell and both group and run are detached. They stay
        // referenced, so a detached pending run passes OpenRun's reuse test.
        GetCurrentCell().cosz((ElementNode5)null);
        Detach(mPendingGroup);
        Detach(mPendingRun);
    }

    internal void RegisterLevel(int level)
    {
        // Re-registering keeps the runs already collected for that level.
        if (!mLevelRuns.ContainsKey(level))
        {
            mLevelRuns[level] = new List<ParagraphNode>();
        }
        mActiveLevels.eidy(level);
    }

    internal void UnregisterLevel(int level)
    {
        mActiveLevels.eieb(level);
    }

    internal void AddNamedElement(int level, string text)
    {
        // Each named element hangs under the root with a single run holding the text.
        ElementNode5 element = NodeFactory3.boeb(mNamedCount);
        mElements.Add(element);
        mNamedCount++;
        ParagraphNode run = NodeFactory3.boea(text);
        mRuns.Add(run);
        element.dgde(run);
        mRoot.dgde(element);
        List<ParagraphNode> trackedRuns;
        // A level that was never registered links nothing; otherwise every run tracked for it gets
        // this element in its batn list, which is created on first use.
        if (mLevelRuns.TryGetValue(level, out trackedRuns))
        {
            foreach (ParagraphNode tracked in trackedRuns)
            {
                if (tracked.batn() == null)
                {
                    tracked.bath(new List<ElementNode5>());
                }
                tracked.batn().Add(element);
            }
        }
    }
    #endregion

    #region Levels and positions
    private static CellNode2 FindCell(BlockNode block, int row, int column)
    {
        // Scans newest first and examines only the first cell whose column range from cotd up to
        // cote contains the column. If that cell ends before the row, the search stops with null;
        // otherwise its span becomes row minus cotb plus one, e.g. cotb 2 and row 4 give 3.
        for (int i = block.cqkg().Count - 1; i >= 0; i--)
        {
            CellNode2 cell = block.cqkg()[i];
            if (cell.cotd() <= column && cell.cote() > column)
            {
                if (cell.cotc() < row)
                {
                    break;
                }
                cell.cosz(row - cell.cotb() + 1);
                return cell;
            }
        }
        return null;
    }

    private void PopToLevel(int level)
    {
        // Stops at the first node that is not leveled or whose level is below the target;
        // int.MaxValue pops every leveled node, because unleveled ones report int.MaxValue too.
        while (IsLeveledNode(mCurrent))
        {
            if (GetLevel(mCurrent) < level)
            {
                break;
            }
            mCurrent = mCurrent.dgdg();
        }
    }

    private static int GetLevel(INode2 node)
    {
        // This kind counts as level 0; runs report their own level; named level elements report
        // the number after their first seven characters.
        if (node.dgdm() == StringTable.cgza(1247037779))
        {
            return 0;
        }

        var run = node as ParagraphNode;
        if (run != null)
        {
            return run.batg();
        }

        var element = node as ElementNode5;
        if (element != null && element.dgdl().StartsWith(StringTable.cgza(1247570080), StringComparison.Ordinal) && element.dgdl().Length > 7)
        {
            int level = FormatHelper.ParseIntOrMin(element.dgdl().Substring(7));
            if (level != int.MinValue)
            {
                return level;
            }
        }

        // int.MaxValue marks no level, so callers treat such nodes as deeper than any real level;
        // a suffix that does not parse ends here too.
        return int.MaxValue;
    }

    private void MoveToPosition(int line, int position, int level)
    {
        // A different line resets the cursor and clears mLine; the same line pops by position;
        // with no line open it pops by level.
        if (mLine != 0)
        {
            if (mLine != line)
            {
                ResetToContainer();
                return;
            }
            PopToPosition(position);
            return;
        }
        PopToLevel(level);
    }

    private void PopAllLevels()
    {
        PopToLevel(int.MaxValue);
    }

    private void ResetToContainer()
    {
        // Only groups and runs are left, so leveled elements stay above the cursor.
        while (IsGroupNode(mCurrent) || IsRunNode(mCurrent))
        {
            mCurrent = mCurrent.dgdg();
        }
        mLine = 0;
    }

    private void PopToPosition(int position)
    {
        while (IsGroupNode(mCurrent) || IsRunNode(mCurrent) || IsLeveledNode(mCurrent))
        {
            int current = GetCurrentPosition();
            // Nodes without a recorded position are always climbed past.
            if (current < 0)
            {
                mCurrent = mCurrent.dgdg();
                continue;
            }
            // A group stops the climb at a position equal to or below the target, other nodes only
            // strictly below. With nested groups at 5 and 10 and a target of 7, the 10 group is
            // left and the 5 group stops it.
            if ((IsGroupNode(mCurrent) && current <= position) || current < position)
            {
                break;
            }
            mCurrent = mCurrent.dgdg();
        }
    }

    private static bool IsLeveledNode(INode2 node)
    {
        string kind = node.dgdm();
        if (kind == null)
        {
            return false;
        }
        // Any of these kinds counts as leveled; a null kind never does.
        if (kind == StringTable.cgza(1247038764)
            || kind == StringTable.cgza(1247207609)
            || kind == StringTable.cgza(1247251372)
            || kind == StringTable.cgza(1247570066)
            || kind == StringTable.cgza(1247570000)
            || kind == StringTable.cgza(1247037779)
            || kind == StringTable.cgza(1247183858))
        {
            return true;
        }
        // Elements of this kind count only when named with the level prefix, as EnsureLevel names
        // them.
        if (kind == StringTable.cgza(1247021916))
        {
            return node.dgdl().StartsWith(StringTable.cgza(1247570080), StringComparison.Ordinal);
        }
        return false;
    }

    private static bool IsGroupNode(INode2 node)
    {
        return node.dgdm() == StringTable.cgza(1247038764);
    }

    private static bool IsRunNode(INode2 node)
    {
        return node.dgdm() == StringTable.cgza(1247570066);
    }

    private int GetCurrentPosition()
    {
        // A run is judged by its parent group; -1 means no recorded position.
        INode2 node = IsRunNode(mCurrent) ? mCurrent.dgdg() : mCurrent;
        int position;
        if (IsGroupNode(node) && mPositions.TryGetValue(node, out position))
        {
            return position;
        }
        return -1;
    }
    #endregion

    #region Indexes and styles
    private static void SetIndexes<T>(IEnumerable<T> items) where T : INode2
    {
        int index = 0;
        foreach (T item in items)
        {
            // Numbers follow enumeration order of the list.
            item.dgde(index++);
        }
    }

    private void TrimRunTexts()
    {
        foreach (ParagraphNode run in mRuns)
        {
            if (run.bath() != null)
            {
                run.bath(TrimText(run.bath()));
            }
        }
    }

    private void ResetDeepRuns()
    {
        foreach (ParagraphNode run in mRuns)
        {
            if (run.batg() > 9)
            {
                run.bath(0);
            }
        }
    }
    #endregion

    #region Runs
    private ParagraphNode GetCurrentRun()
    {
        // The cursor's last child, or the cursor itself when it has none; null unless that node is
        // a ParagraphNode.
        INode2 last = null;
        if (mCurrent.dgdi() != null)
        {
            foreach (INode2 child in mCurrent.dgdi())
            {
                last = child;
            }
        }
        return (last ?? mCurrent) as ParagraphNode;
    }

    private bool TryHandleControlChar(ParagraphNode run, string text)
    {
        // Only single-character text is considered. Form feed and U+000E are always consumed, even
        // with no run, so they never become text.
        if (text.Length != 1)
        {
            return false;
        }
        char ch = text[0];
        if (ch == '\f' || ch == '\u000E')
        {
            if (run != null && StringHelper.dwlf(run.bath()))
            {
                // With a line open the marker is appended; otherwise the run is closed and a fresh
                // one opened at its level.
                if (mLine != 0)
                {
                    run.bath(run.bath() + StringTable.cgza(1247032465));
                }
                else
                {
                    PopFromRun();
                }
            }
            return true;
        }
        return false;
    }

    private void PopFromRun()
    {
        int level = int.MaxValue;
        var run = mCurrent as ParagraphNode;
        if (run != null)
        {
            // If the cursor is not itself a run, the new run gets level int.MaxValue.
            level = run.batg();
            mCurrent = run.dgdg();
        }
        OpenRun(level);
    }

    private bool TryAppendToLeveledRun(ParagraphNode run, string text, bool wrap)
    {
        // Runs with a level from 0 to 9 take all text regardless of font, unless the cursor is a
        // block.
        if (run == null || !IsValidLevel(run.batg()) || mCurrent is BlockNode)
        {
            return false;
        }
        if (run.bath() == null)
        {
            run.bath(string.Empty);
        }
        if (wrap)
        {
            run.bath(run.bath() + StringTable.cgza(1247569979) + text + StringTable.cgza(1247569968));
        }
        else
        {
            run.bath(run.bath() + text);
        }
        return true;
    }

    private static bool TryAppendSameStyle(ParagraphNode run, string text, ZenbeMex.Font font, string type)
    {
        if (run == null)
        {
            return false;
        }
        // Blank text joins any run whose text dwlf accepts, before the kind and style checks.
        if (TrimText(text) == string.Empty && StringHelper.dwlf(run.bath()))
        {
            run.bath(run.bath() + text);
            return true;
        }
        // Runs of this kind are never extended by style matching.
        if (run.dgdm() == StringTable.cgza(1247251372))
        {
            return false;
        }
        CharacterStyle style = run.batj();
        // Style flags, superscript, subscript and type must all match; e.g. a bold run rejects
        // plain text and a new run follows.
        if (style == null || !style.Matches(GetFontStyle(font), font.Superscript, font.Subscript) || run.bati() != type)
        {
            return false;
        }
        run.bath(run.bath() + text);
        return true;
    }

    private static string TrimText(string text)
    {
        // string.Trim removes every char.IsWhiteSpace character from both ends.
        return text.Trim();
    }

    private static bool TryFillEmptyRun(ParagraphNode run, string text, ZenbeMex.Font font, string type, string name)
    {
        // Only a run whose dgdj and text are both null is filled, and a named fill is refused for
        // the run kind.
        if (run == null || run.dgdj() != null || run.bath() != null || IsRunNode(run) && name != null)
        {
            return false;
        }
        run.bath(text);
        if (name != null)
        {
            run.dgdh(name);
        }
        run.bath(NodeFactory3.boea(font));
        run.bati(type);
        return true;
    }

    private bool TryWrapRun(ParagraphNode run, string text, ZenbeMex.Font font, string type, string name)
    {
        // Applies only when GetCurrentRun returned the cursor itself, i.e. the cursor is a run
        // with no children.
        if (run != mCurrent)
        {
            return false;
        }

        ElementNode5 wrapper = NodeFactory3.boea(StringTable.cgza(1247569964), StringTable.cgza(1247183858), mKind);
        mElements.Add(wrapper);

        // A run-kind cursor keeps its place: its text, style and type move into a copy inside the
        // wrapper, and the original is emptied.
        if (IsRunNode(mCurrent))
        {
            ParagraphNode copy = NodeFactory3.boea(run.bath(), run.batj(), StringTable.cgza(1247207609), run.bati(), mKind);
            mRuns.Add(copy);
            wrapper.dgde(copy);
            mCurrent.dgde(wrapper);
            run.bath(string.Empty);
            run.bath((CharacterStyle)null);
            run.bati((string)null);
            TrackRun(copy);
        }
        else
        {
            // Any other cursor is moved from its parent into the wrapper.
            INode2 parent = mCurrent.dgdg();
            parent.dgdi().Remove(mCurrent);
            parent.dgde(wrapper);
            wrapper.dgde(mCurrent);
        }

        // The new run goes into the wrapper, and the cursor stays on the wrapper so later text
        // lands beside it.
        mCurrent = wrapper;
        AddRun(text, font, type, name);
        return true;
    }

    private ParagraphNode OpenRun(int level)
    {
        ParagraphNode run;
        // The pending run is reused while it has no parent, or when the cursor is a pending group
        // whose dgdj is null.
        if (mPendingRun != null && mPendingRun.dgdg() == null || mCurrent == mPendingGroup && mPendingGroup.dgdj() == null)
        {
            run = GetPendingRun(level);
            // Inside the group it stays pending so the cell can reuse it; elsewhere it becomes an
            // ordinary run.
            if (mCurrent != mPendingGroup)
            {
                mPendingRun = null;
            }
        }
        else
        {
            run = NodeFactory3.boea(level, mKind);
            mRuns.Add(run);
        }
        mCurrent.dgde(run);
        mCurrent = run;
        TrackRun(run);
        return run;
    }

    private void AddRun(string text, ZenbeMex.Font font, string type, string name)
    {
        // The cursor does not move, and a null name falls back to the default kind name.
        ParagraphNode run = NodeFactory3.boea(text, font, name ?? StringTable.cgza(1247207609), type, mKind);
        mRuns.Add(run);
        mCurrent.dgde(run);
        TrackRun(run);
    }

    private ElementNode5 AddElement(string name, string kind)
    {
        // Unlike AddRun, the cursor moves into the new element.
        ElementNode5 element = NodeFactory3.boea(name, kind, mKind);
        mElements.Add(element);
        mCurrent.dgde(element);
        mCurrent = element;
        return element;
    }

    private static FontStyle GetFontStyle(ZenbeMex.Font font)
    {
        // Starts from the font's base style and adds flags; an underlined font with double
        // strike-through gets Underline and Strikeout.
        FontStyle fontStyle = font.ffws();
        if (font.Underline != ZenbeMex.Underline.None)
        {
            fontStyle |= FontStyle.Underline;
        }
        if (font.StrikeThrough || font.DoubleStrikeThrough)
        {
            fontStyle |= FontStyle.Strikeout;
        }
        return fontStyle;
    }

    private static bool IsValidLevel(int level)
    {
        // Levels 0 to 9 inclusive, the same range ResetDeepRuns enforces.
        return level >= 0 && level <= 9;
    }
    #endregion

    #region Pending elements
    private BlockNode GetCurrentBlock()
    {
        INode2 node = mCurrent;
        // A block must lie above the cursor.
        while (!(node is BlockNode))
        {
            node = node.dgdg();
        }
        return (BlockNode)node;
    }

    private ElementNode5 GetPendingGroup()
    {
        if (mPendingGroup == null)
        {
            // Creation also adds it to mElements, so EndSection has to remove it if never flushed.
            mPendingGroup = NodeFactory3.boea(mKind);
            mElements.Add(mPendingGroup);
        }
        return mPendingGroup;
    }

    private ParagraphNode GetPendingRun(int level)
    {
        if (mPendingRun == null)
        {
            // Created with level int.MaxValue and added to mRuns once.
            mPendingRun = NodeFactory3.boea(int.MaxValue, mKind);
            mRuns.Add(mPendingRun);
        }
        // Text, style and level are reset on every reuse so the run looks new.
        mPendingRun.bath((string)null);
        mPendingRun.bath((CharacterStyle)null);
        mPendingRun.bath(level);
        mPendingRun.dgdh(NodeFactory3.boea(level));
        return mPendingRun;
    }

    private void TrackRun(ParagraphNode run)
    {
        // Runs under a paragraph break element are never tracked.
        if (IsInsideBreakElement(mCurrent))
        {
            return;
        }

        foreach (int level in mActiveLevels)
        {
            if (!mLevelRuns.ContainsKey(level))
            {
                mLevelRuns[level] = new List<ParagraphNode>();
            }
            mLevelRuns[level].Add(run);

            // Once a level records it, the pending run becomes ordinary and is not reused; with no
            // active levels it stays pending.
            if (mPendingRun == run)
            {
                mPendingRun = null;
            }
        }
    }

    private static bool IsInsideBreakElement(INode2 node)
    {
        // Checks the node itself and every ancestor by name.
        for (; node != null; node = node.dgdg())
        {
            if (node.dgdl() == StringTable.cgza(1247570022))
            {
                return true;
            }
        }
        return false;
    }

    private static void Detach(INode2 node)
    {
        // Null or parentless nodes are left alone; otherwise the node leaves its parent, its own
        // children list is cleared and its parent link is set to null.
        if (node == null || node.dgdg() == null)
        {
            return;
        }
        node.dgdg().dgdi().Remove(node);
        if (node.dgdi() != null)
        {
            node.dgdi().Clear();
        }
        node.dgdh((INode2)null);
    }

    private void FlushPendingGroup()
    {
        // The span uses the nesting depth (number of open sections minus one) and the current
        // cell's cotb and cotd.
        mPendingGroup.dgde(SpanFactory.dhjp(mCells.Count - 1, GetCurrentCell().cotb(), GetCurrentCell().cotd()));
        // A pending run inside the flushed group becomes ordinary, so OpenRun builds a new one
        // next time.
        if (mPendingRun != null && IsDescendantOf(mPendingRun, mPendingGroup))
        {
            mPendingRun = null;
        }
        mPendingGroup = null;
    }

    private static bool IsDescendantOf(INode2 node, INode2 ancestor)
    {
        // Starts at the parent, so a node is not its own descendant.
        INode2 current = node.dgdg();
        while (current != null && current != ancestor)
        {
            current = current.dgdg();
        }
        return current != null;
    }

    private bool HasContent(ElementNode5 group)
    {
        if (group.dgdi() == null)
        {
            return false;
        }
        // Content means more than one child, a dgdj that is not the pending run, or a pending run
        // that itself has a dgdj.
        return group.dgdi().Count > 1
            || group.dgdj() != null && (group.dgdj() != mPendingRun || group.dgdj().dgdj() != null);
    }

    private CellNode2 GetCurrentCell()
    {
        // Null when no section is open or the current section's slot is still empty.
        if (mCells.Count <= 0)
        {
            return null;
        }
        return mCells.Peek();
    }

    private void ReplaceCurrentCell(CellNode2 cell)
    {
        // Requires an open section; the top slot is overwritten rather than a new one pushed.
        mCells.Pop();
        mCells.Push(cell);
    }
    #endregion
}
