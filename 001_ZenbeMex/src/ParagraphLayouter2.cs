/*
 * Lays out one line of a paragraph. LayoutLine resets the shared per-line state and runs
 * BuildLine, which walks nodes through an ElementCursor and adds up widths until a node overflows
 * or a line break ends the line; it may then retry with hyphenation and pick a result through
 * ChooseResult. BuildLine hands each node to helpers that return a LayoutStep. When breakResolved
 * stays false, BackOffToBreak walks backward to a legal break. The cursor, position,
 * availableWidth and break flags are shared instance state, so Reset must precede every pass that
 * starts at the paragraph root.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ParagraphLayouter2
{
    /// <summary>
    /// Paragraph being laid out; supplies the root node, width, settings and hyphenation mode, and
    /// receives the break flag, applied mode and tab alignment.
    /// </summary>
    private readonly ParagraphContext context;
    /// <summary>
    /// Walks the paragraph's nodes; recreated by Reset, and its final position is the line's break
    /// point.
    /// </summary>
    private ElementCursor cursor;
    /// <summary>
    /// Tab and alignment state collected while the line is built; committed to the context once at
    /// the end of LayoutLine.
    /// </summary>
    private readonly LineLayoutState lineState;
    /// <summary>
    /// Offset given to LineLayoutState.MeasureTab when a 12803 node is measured.
    /// </summary>
    private readonly int baseOffset;
    /// <summary>
    /// Running width from the line start to the current node; compared against availableWidth.
    /// </summary>
    private int position;
    /// <summary>
    /// True when the stop position is final. BuildLine calls BackOffToBreak only when this is false
    /// after the loop.
    /// </summary>
    private bool breakResolved;
    /// <summary>
    /// First breakable node that overflowed while hyphenation was enabled; LayoutLine retries from
    /// it. Cleared when a cost cache or a pending break context settles the line.
    /// </summary>
    private LayoutNode11 hyphenCandidate;
    /// <summary>
    /// Value of position when hyphenCandidate was recorded, so RestartFrom can resume the width
    /// count there.
    /// </summary>
    private int hyphenCandidatePosition;
    /// <summary>
    /// Set by ApplyPendingTab for decimal-aligned tabs. AdvanceOverNode clears it on any non-digit
    /// node; DecideBreakAfterOverflow reads it.
    /// </summary>
    private bool isDecimalTab;
    /// <summary>
    /// Restart point requested by a pending break context. A non-null value makes LayoutLine reset
    /// and build the line a second time.
    /// </summary>
    private CursorPosition2 pendingRestart;
    /// <summary>
    /// Guards the trailing indent so a modern-layout tab overflow adds it to availableWidth only
    /// once per line.
    /// </summary>
    private bool trailingIndentAdded;
    /// <summary>
    /// Last 11799 node whose full width still fitted; BackOffToBreak breaks at it when walking back
    /// reaches it.
    /// </summary>
    private SpecialCharRun lastFittingSpecialRun;
    /// <summary>
    /// Width limit for the line. Reset sets it from the alignment; LayoutLine widens it by the
    /// hyphenation span, and a first tab overflow widens it by the trailing indent.
    /// </summary>
    private int availableWidth;

    internal ParagraphLayouter2(ParagraphContext state, int offset)
    {
        context = state;
        baseOffset = offset;
        lineState = new LineLayoutState();
    }

    /// <summary>
    /// Returns the chosen break key for one line. The first BuildLine pass never hyphenates.
    /// items[0] is the main break, and items[1] is non-null only when Auto hyphenation stored an
    /// early break, in which case it holds the backed-off word-wrap position.
    /// </summary>
    internal CacheKey2 LayoutLine(bool secondPass)
    {
        this.Reset();
        pendingRestart = null;

        CacheKey2[] items = this.BuildLine(secondPass, false);
        CacheKey2 item;
        CacheKey2 item2 = items[0];
        CacheKey2 item4;

        int num;
        CacheKey2 item5 = items[1];
        // The break flag is set now and may be overwritten by ChooseResult or by the rebuild
        // below.
        context.SetBreakFlag(item2.IsMatch());

        item4 = item2;
        if (hyphenCandidate != null)
        {
            // Hyphenation is retried only when the node after the stop is missing, is not a 12803
            // node, or a 10754 node sits between it and the candidate.
            if (CurrentNode().Next() == null ||
                CurrentNode().Next().TypeCode != 12803 ||
                ContainsAnchor(CurrentNode().Next(), hyphenCandidate))
            {
                // Width of the span to hyphenate; zero or less skips the retry and keeps the plain
                // word-wrap result.
                num = ParagraphLayout2.MeasureSpanByMode(context.RootNode(), hyphenCandidate, context.HyphenationMode());

                if (num > 0)
                {
                    item = null;
                    // The limit is widened by the span width, so the following FindBreakInSpan and
                    // rebuild calls measure against the larger width.
                    availableWidth += num;

                    switch (context.HyphenationMode())
                    {
                    case LayoutMode2.Auto:
                        // Auto mode looks first for an explicit hyphen after the current break;
                        // only if none exists does it compare a BreakFinder result with a rebuild
                        // from the candidate.
                        item = this.FindHyphenBreak(item2.GetKey());
                        if (item == null)
                        {
                            CacheKey2 item7 = this.FindBreakInSpan(item2.GetKey(), lineState);
                            // Moves the cursor back to the candidate and restores its width before
                            // the hyphenating rebuild.
                            this.RestartFrom(hyphenCandidatePosition, hyphenCandidate);
                            CacheKey2[] tempItems = this.BuildLine(secondPass, true);
                            // The rebuilt result is kept when BreakFinder found nothing or when
                            // IsInOrder holds for the BreakFinder node and the rebuilt node;
                            // otherwise the BreakFinder result wins.
                            if (item7 == null || NodeTreeEditor.IsInOrder(item7.GetKey().GetNode(), tempItems[0].GetKey().GetNode()))
                            {
                                item = tempItems[0];
                            }
                            else
                            {
                                item = item7;
                            }
                        }
                        break;

                    case LayoutMode2.Forced:
                        // Forced mode prefers a BreakFinder break and rebuilds from the candidate
                        // only when BreakFinder returns null.
                        CacheKey2 item9 = this.FindBreakInSpan(item2.GetKey(), lineState);
                        if (item9 == null)
                        {
                            this.RestartFrom(hyphenCandidatePosition, hyphenCandidate);
                            item = this.BuildLine(secondPass, true)[0];
                        }
                        else
                        {
                            item = item9;
                        }
                        break;
                    }

                    // A hyphenated result that matches the word-wrap result, or the early-break
                    // alternative, is discarded so ChooseResult treats it as absent.
                    if ((item5 ?? item2).IsEquivalentTo(item))
                    {
                        item = null;
                    }

                    item4 = ChooseResult(item2, item, item5, context, lineState, num);
                }
            }
        }

        // BuildLine set a restart point for a pending break. The whole line is rebuilt from the
        // root with the plain result and break flag; pendingRestart stays set and is passed to
        // Resolve on this pass.
        if (pendingRestart != null)
        {
            this.Reset();
            item4 = this.BuildLine(secondPass, false)[0];
            context.SetBreakFlag(item4.IsMatch());
        }

        lineState.Commit(context);
        return item4;
    }

    /// <summary>
    /// Starts one position after start, asks BreakFinder for a break, and wraps the result as a
    /// hyphenated key (third argument true). Returns null when none is found.
    /// </summary>
    private CacheKey2 FindBreakInSpan(CursorPosition2 start, LineLayoutState buffer)
    {
        ElementCursor lineBreaklChain = new ElementCursor(start.GetNode(), (LayoutNode11)null);
        lineBreaklChain.MoveTo(start);
        lineBreaklChain.MoveNext();

        CursorPosition2 found = BreakFinder.FindBreak(context, lineBreaklChain.GetPosition(), buffer);
        if (found != null)
            return new CacheKey2(found.GetNode(), found.GetOffset(), true, null);

        return null;
    }

    /// <summary>
    /// Scans forward from start while nodes are textual, looking for a '-' character in a 9217
    /// node.
    /// </summary>
    private CacheKey2 FindHyphenBreak(CursorPosition2 start)
    {
        ConnectionInfo rules = ConnectionInfo.Create(context.GetSettings(), false);

        ElementCursor lineBreaklChain = new ElementCursor(start.GetNode(), (LayoutNode11)null);
        lineBreaklChain.MoveTo(start);
        while (lineBreaklChain.MoveNext() && NodeTypes.IsTextual(lineBreaklChain.GetCurrent().TypeCode))
        {
            if (lineBreaklChain.GetCurrent().TypeCode == 9217 &&
                lineBreaklChain.GetCurrentChar() == '-')
            {
                // The hyphen is used only at a node boundary, or in a node that is not divisible.
                if (!lineBreaklChain.IsMidNode() || !lineBreaklChain.GetCurrent().IsDivisible())
                {
                    // Peeks at the node after the hyphen. The break is accepted only when that
                    // node is breakable and the connection rules do not prevent it; the cursor
                    // then steps back so the key points at the hyphen.
                    lineBreaklChain.MoveNext();
                    if (ParagraphLayout2.IsBreakableNode(lineBreaklChain.GetCurrent()))
                    {
                        if (rules == null || !rules.PreventsBreak(lineBreaklChain))
                        {
                            lineBreaklChain.MovePrevious();
                            return new CacheKey2(lineBreaklChain.GetCurrent(), lineBreaklChain.GetOffset(), false, null);
                        }
                    }
                    // Undoes the peek so the scan continues from the hyphen itself.
                    lineBreaklChain.MovePrevious();
                }
            }
        }

        return null;
    }

    /// <summary>
    /// True in modern layout, when back-compat is not forced, or when justification mode is Expand.
    /// BackOffToBreak uses it for 11284 nodes and '-' characters.
    /// </summary>
    internal static bool CanStretchSpaces(LayoutSettings settings)
    {
        return settings.IsModernLayout() || !settings.ForceBackCompat() ||
               settings.JustificationMode() == ZenbeMex.Settings.JustificationMode.Expand;
    }

    /// <summary>
    /// Same as CanStretchSpaces, except the first test is a nonzero LayoutMode instead of modern
    /// layout; it governs 11285 nodes in BackOffToBreak.
    /// </summary>
    private static bool AllowsSpaceBreak(LayoutSettings settings)
    {
        return settings.LayoutMode() != 0 || !settings.ForceBackCompat() ||
               settings.JustificationMode() == ZenbeMex.Settings.JustificationMode.Expand;
    }

    /// <summary>
    /// Restores all per-line fields and rewinds a fresh cursor to the root. pendingRestart and
    /// isDecimalTab are not touched here.
    /// </summary>
    private void Reset()
    {
        cursor = new ElementCursor(context.RootNode(), (LayoutNode11)null);
        cursor.Rewind();

        position = 0;
        breakResolved = true;
        hyphenCandidate = null;
        hyphenCandidatePosition = 0;
        context.SetAppliedMode(LayoutMode2.None);
        context.SetTabAligned(false);
        trailingIndentAdded = false;
        lastFittingSpecialRun = null;

        switch (context.GetParagraph().GetFormat().GetAlignment())
        {
        // Kashida alignments shrink the usable width; 10 and 5 are the dividers passed to
        // ComputeKashidaWidth.
        case ZenbeMex.ParagraphAlignment.ArabicMediumKashida:
            availableWidth = ComputeKashidaWidth(10);
            break;
        case ZenbeMex.ParagraphAlignment.ArabicHighKashida:
            availableWidth = ComputeKashidaWidth(5);
            break;
        default:
            availableWidth = context.GetWidth();
            break;
        }
    }

    /// <summary>
    /// Example: width 1000 with divider 10 gives scaledWidth 1, (int)20/10 = 2 by integer division,
    /// margin round(2*294912/1440 = 409.6) = 410, result round((4096-410)/4.096 = 899.9) = 900.
    /// With divider 5 the margin is 819 and the result 800.
    /// </summary>
    private int ComputeKashidaWidth(int divider)
    {
        float scaledWidth = context.GetWidth() / 1000f;
        int margin =
            (int)Math.Round(
                (int)(scaledWidth * 20d) / divider * 294912d / 1440d, MidpointRounding.AwayFromZero);
        return (int)Math.Round(((int)Math.Round((double)(scaledWidth * 4096f), MidpointRounding.AwayFromZero) -
                                margin) / 4.096, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Resumes the count at a recorded node and width and marks the break final. The cursor is
    /// moved but not re-created.
    /// </summary>
    private void RestartFrom(int x, LayoutNode11 node)
    {
        breakResolved = true;
        position = x;
        cursor.MoveTo(node);
    }

    /// <summary>
    /// Runs the line loop and returns two keys: [main break, null], or with an Auto early break,
    /// [early break, backed-off position]. With hyphenate true, soft breaks and 12803 nodes may end
    /// the line early.
    /// </summary>
    private CacheKey2[] BuildLine(bool secondPass, bool hyphenate)
    {
        LineBreakContext breakContext;
        LayoutStep step;
        NodeCostCache costCache;
        LineFlags flags = new LineFlags();
        CacheKey2 earlyBreak;
        CacheKey2[] locals;
        TabState tabState = new TabState(context.IsBidi());
        breakContext = new LineBreakContext(context, cursor);
        bool hyphenated;
        int remaining;
        bool hasNodeWithNotBreakableRun = false;
        // When metrics are bypassed, every node is treated as fitting and border ranges are not
        // skipped as units; analyzeNodeBeforeAdd, the opposite of this flag, also turns off
        // overflow analysis.
        bool fastWrap = NodeMetrics.IsBypassed(context);
        bool analyzeNodeBeforeAdd = !fastWrap;
        hyphenated = false;
        int nodeWidth, tabEnd, widthBefore;
        CursorPosition2 restartPosition;
        CursorPosition2 anchor = null;
        earlyBreak = null;
        step = LayoutStep.Advance;
        int tabStart;
        bool hasContent;

        while (step.CanContinue())
        {
            if (!fastWrap)
            {
                step = this.TrySkipMeasuredRange();
                if (LayoutStep.IsHandled(step))
                {
                    continue;
                }
            }

            if (secondPass)
            {
                // On the second pass, layout already cached on each node is reset before it is
                // measured again.
                CurrentNode().ResetLayout();
            }

            flags.Update(CurrentNode());
            breakContext.Observe(CurrentNode());
            int nodeEnd = this.MeasureCurrentEnd();

            // A LineEnd node counts as ending the line only when it is not a 12803 node.
            bool isLineEnd = CurrentNode().GetKind() == ContentKind2.LineEnd && !(CurrentNode().TypeCode == 12803);
            // Blank nodes count as text for the fit test in complex-script back-compat paragraphs,
            // with continuous breaks, or when their bidi level differs from the paragraph's.
            bool nodeWithoutNormalRun = CurrentNode().IsBlank() &&
                                        (IsJustifiedStyle(CurrentNode().GetParagraph()) ||
                                         UsesContinuousBreaks(CurrentNode()) ||
                                         HasForeignBidiLevel(CurrentNode()));
            bool isTextual = NodeTypes.IsTextual(CurrentNode().TypeCode) | nodeWithoutNormalRun;
            // Example: availableWidth 9000, position 8500 and a node 600 wide give remaining -100,
            // so a textual node does not fit.
            remaining = availableWidth - nodeEnd;
            bool smallNodeWidth = remaining < 0 && !nodeWithoutNormalRun;
            tabState.Update(CurrentNode(), smallNodeWidth);

            // The remaining room is passed through the run's scaling before the fit test.
            if (CurrentNode().GetRunFormat().HasScaling())
            {
                remaining = UnitConverter4.Scale((double)remaining, (double)CurrentNode().GetRunFormat().GetScaling().GetValue());
            }

            // A node fits when it is text, a break opportunity or inside an active tab, and
            // remaining is not negative; fastWrap makes every such node fit.
            bool fits = (isTextual || flags.HasBreakOpportunity() || tabState.IsActive()) && (remaining >= 0 | fastWrap);

            if (!fits)
            {
                // Overflow bookkeeping runs only for non-fitting nodes: it records a hyphenation
                // candidate and may end the line at a following line break.
                if (LayoutStep.IsHandled(step = this.TrackBreakCandidate(hyphenate, flags.HasBreakOpportunity(), analyzeNodeBeforeAdd, nodeEnd)))
                {
                    continue;
                }
            }

            if (hyphenate)
            {
                if (LayoutStep.IsHandled(step = this.HandleSoftBreak(flags.IsSoftBreak(), breakContext.GetRules())))
                {
                    continue;
                }
            }

            // After a framed node the flag stays set for the rest of the pass: AdvanceOverNode
            // stops advancing, and the next blank ends the line.
            if (CurrentNode().IsFramed())
            {
                hasNodeWithNotBreakableRun = true;
            }

            if (LayoutStep.IsHandled(step = this.AdvanceOverNode(isLineEnd, fits, hasNodeWithNotBreakableRun, flags.IsSoftBreak() && !tabState.IsActive())))
            {
                continue;
            }

            if (LayoutStep.IsHandled(step = this.HandlePendingTab()))
            {
                continue;
            }

            // An unsuppressed line-break node ends the loop. With no cost cache, or an empty one,
            // the break is final; a cache hands the choice to Resolve.
            if (NodeTypes.IsLineBreak(CurrentNode().TypeCode) && !CurrentNode().IsSuppressed)
            {
                if (breakContext.GetCostCache() == null || !breakContext.GetCostCache().HasEntries())
                {
                    breakResolved = true;
                }

                if (breakContext.GetCostCache() == null)
                {
                    break;
                }

                step = breakContext.Resolve(position, position, availableWidth, pendingRestart, ref breakResolved, ref anchor, hyphenate, UsesModernLayout());
                break;
            }

            // A blank after a framed node ends the line before that blank.
            if (hasNodeWithNotBreakableRun && CurrentNode().IsBlank())
            {
                cursor.MovePrevious();
                break;
            }

            // int.MaxValue is the marker for a node that cannot be measured; CheckUnmeasurable
            // handles it.
            nodeWidth = MeasureCurrentNode();
            if (LayoutStep.IsHandled(step = this.CheckUnmeasurable(ref nodeWidth)))
            {
                continue;
            }

            position += nodeWidth;

            bool tabOverflow = false;
            bool isPinnedTab = false;
            tabEnd = position;

            // 12803 nodes are handled through the tab state: a zero-width one uses the tab shift
            // as its end, and the context records whether the tab aligns right, center or decimal.
            if (CurrentNode().TypeCode == 12803)
            {
                InlineFactory tab = (InlineFactory)CurrentNode();
                tabOverflow = lineState.IsTabOverflow();
                isPinnedTab = tab.IsPinned();
                if (nodeWidth == 0)
                {
                    tabEnd += lineState.GetTabShift();
                }

                // In modern layout the first overflowing tab may extend into the paragraph's
                // trailing indent, once per line.
                if (UsesModernLayout() && lineState.IsFirstTab() && lineState.IsTabOverflow() && !trailingIndentAdded)
                {
                    availableWidth += context.GetParagraph().GetTrailingIndent();
                    trailingIndentAdded = true;
                }

                context.SetTabAligned(lineState.GetTabAlignment() == ZenbeMex.TabAlignment.Right ||
                                      lineState.GetTabAlignment() == ZenbeMex.TabAlignment.Center ||
                                      lineState.GetTabAlignment() == ZenbeMex.TabAlignment.Decimal);
            }

            // Overflow analysis runs only while enabled and never for LineEnd nodes.
            if (analyzeNodeBeforeAdd && CurrentNode().GetKind() != ContentKind2.LineEnd)
            {
                widthBefore = position - nodeWidth;
                // & binds tighter than &&, so this branch needs legacy layout and a tab overflow,
                // plus a non-pinned tab whose end reaches the limit.
                if (!UsesModernLayout() & tabOverflow && !isPinnedTab && tabEnd >= availableWidth)
                {
                    if (cursor.MovePrevious())
                    {
                        // If the previous node is a blank that already starts past the limit, the
                        // line ends there; otherwise the cursor is restored and overflow analysis
                        // is turned off for the rest of the pass.
                        if (cursor.GetCurrent().IsBlank() && widthBefore >= availableWidth)
                        {
                            breakResolved = true;
                            break;
                        }

                        cursor.MoveNext();
                    }

                    analyzeNodeBeforeAdd = false;
                }
                else if (!ReferenceEquals(lineState.PendingTab(), CurrentNode()) && position > availableWidth)
                {
                    // Overflow makes the stop provisional; the helpers below may mark it final or
                    // stop the loop.
                    breakResolved = false;

                    if (LayoutStep.IsHandled(step = this.HandleOverflow()))
                        continue;

                    if (LayoutStep.IsHandled(step = this.DecideBreakAfterOverflow(breakContext.GetRules())))
                        continue;

                    step = breakContext.Resolve(widthBefore, position, availableWidth, pendingRestart, ref breakResolved, ref anchor, hyphenate, UsesModernLayout());
                    if (LayoutStep.IsHandled(step))
                        continue;

                    // Steps back to the last node that fitted. From a LineEnd it steps forward
                    // again, and inside a node it checks whether a line break follows, so that
                    // break ends the line.
                    cursor.MovePrevious();

                    if (CurrentNode().GetKind() == ContentKind2.LineEnd)
                    {
                        cursor.MoveNext();
                        if (cursor.IsMidNode())
                        {
                            cursor.MoveNext();
                            if (NodeTypes.IsLineBreak(CurrentNode().TypeCode))
                            {
                                breakResolved = true;
                            }
                            else
                            {
                                cursor.MovePrevious();
                            }
                        }
                    }

                    // Auto mode on the hyphenating pass, an existing early break, or BreakFinder
                    // refusing this spot ends the loop with the break still provisional.
                    bool secondHyphenationPass = context.HyphenationMode() == LayoutMode2.Auto & hyphenate;
                    if (earlyBreak != null || secondHyphenationPass ||
                        !BreakFinder.CanBreakHere(context, lineState, availableWidth, cursor, widthBefore))
                    {
                        break;
                    }

                    // Auto mode records this spot as an early break and stops. breakResolved stays
                    // false, so BackOffToBreak produces the word-wrap alternative returned in the
                    // second slot.
                    if (context.HyphenationMode() == LayoutMode2.Auto)
                    {
                        earlyBreak = new CacheKey2(cursor.GetCurrent(), cursor.GetOffset(), true, null);
                        break;
                    }

                    // Otherwise BreakFinder accepted the break inside the word, so the line is
                    // marked hyphenated and final.
                    breakResolved = true;
                    hyphenated = true;
                    break;
                }
            }

            if (cursor.IsAtEnd())
            {
                break;
            }

            cursor.MoveNext();
        }

        restartPosition = null;
        // The cursor position is remembered while a break context is pending, so a later back-off
        // can be detected.
        if (breakContext.HasPending())
        {
            restartPosition = new CursorPosition2(cursor.GetCurrent(), cursor.GetOffset());
        }

        if (!breakResolved)
        {
            costCache = breakContext.GetCostCache();

            // An empty cost cache is dropped so BackOffToBreak breaks at the first candidate
            // instead of collecting keys.
            if (costCache != null && !costCache.HasEntries())
            {
                costCache = null;
            }

            BackOffToBreak(context, cursor, breakContext.GetRules(), trailingIndentAdded, lastFittingSpecialRun, costCache, tabState.IsActive());

            // When the cache selects a better break, hyphenation is dropped. A non-root choice
            // makes the break context pending with the cost and record stored for that key.
            if (costCache != null && costCache.SelectBest(cursor))
            {
                hyphenCandidate = null;

                if (!costCache.IsRootKey(cursor.GetPosition()))
                {
                    breakContext.SetPending(true);
                    breakContext.SetCost(costCache.GetCostOf(cursor.GetPosition()));
                    breakContext.SetRecord(costCache.GetPayloadOf(cursor.GetPosition()));
                }
            }
        }

        // A pending tab at or before the final node is aligned now. The start comes from the tab
        // state when the tab is itself the last node; otherwise it is measured up to the cursor,
        // adding an object offset on hyphenated lines.
        if (lineState.PendingTab() != null)
        {
            if (NodeTreeEditor.IsInOrder((LayoutNode11)lineState.PendingTab(), CurrentNode()) ||
                ReferenceEquals(lineState.PendingTab(), CurrentNode()))
            {
                if (ReferenceEquals(lineState.PendingTab(), CurrentNode()))
                {
                    tabStart = lineState.GetTabStart();
                }
                else
                {
                    int objectOffset = hyphenated ? ObjectMeasurer.MeasureOffset(context, cursor.GetPosition().GetNode().GetRunFormat()) : 0;
                    tabStart = ParagraphLayout2.MeasureNodesToAnchor(context.RootNode(), cursor.GetPosition(), hyphenated, lineState, objectOffset);
                }

                hasContent = false;
                // Justified paragraphs check whether any content follows the break node; the
                // answer is passed to Align.
                if (context.GetParagraph().GetFormat().GetAlignment() == ZenbeMex.ParagraphAlignment.Justify)
                {
                    ParagraphEnumerator enumerator = new ParagraphEnumerator(context.RootNode(), CurrentNode(), anchor != null, context.IsBidi());
                    using (IEnumerator<ContentItem> contentItems = enumerator.GetEnumerator())
                    {
                        hasContent = contentItems.MoveNext();
                    }
                }

                lineState.Align(CurrentNode(), tabStart, availableWidth, hasContent);
            }
        }

        if (breakContext.HasPending())
        {
            if (restartPosition != null)
            {
                // If the break did not move since the pending state was set, spacing is
                // distributed now; otherwise the new position becomes pendingRestart and
                // LayoutLine rebuilds the line.
                if (restartPosition.IsSameAs(cursor.GetPosition()))
                {
                    SpacingDistributor.Distribute(breakContext.GetRecord(), breakContext.GetCost());
                }
                else
                {
                    pendingRestart = new CursorPosition2(cursor.GetCurrent(), cursor.GetOffset());
                }
            }

            if (breakContext.GetCostCache() != null)
            {
                SpacingDistributor.Distribute(breakContext.GetRecord(), breakContext.GetCost());
            }

            hyphenCandidate = null;
        }

        // The cursor is left on the early break when one exists, so the caller's continuation
        // matches locals[0].
        locals = new CacheKey2[2];
        CacheKey2 item = new CacheKey2(cursor.GetCurrent(), cursor.GetOffset(), hyphenated, anchor);

        if (earlyBreak == null)
        {
            locals[0] = item;
            locals[1] = null;
        }
        else
        {
            locals[0] = earlyBreak;
            locals[1] = item;
            cursor.MoveTo(earlyBreak.GetKey());
        }

        return locals;
    }

    /// <summary>
    /// Treats a node range with page borders as one unit. Example: position 7000, total width 2500
    /// and limit 9000 give 9500 &gt; 9000, so the cursor steps before the range and the break stays
    /// provisional, unless the range starts at the paragraph's first leaf.
    /// </summary>
    private LayoutStep TrySkipMeasuredRange()
    {
        if (!HasMeasuredRange(CurrentNode()))
        {
            return LayoutStep.Proceed;
        }

        NodeMetrics metrics = GetMetrics(CurrentNode());
        LayoutNode11 firstLeaf = ElementCursor.FirstLeaf(context.RootNode());
        if (position + metrics.GetTotalWidth() > availableWidth && !ReferenceEquals(metrics.GetStartNode(), firstLeaf))
        {
            cursor.MoveTo(metrics.GetStartNode());
            cursor.MovePrevious();
            breakResolved = false;
            return LayoutStep.Stop;
        }

        // A range that fits, or one that starts the paragraph, adds its total width and moves the
        // cursor past its end node.
        position += metrics.GetTotalWidth();
        cursor.MoveTo(metrics.GetEndNode().Next());
        return LayoutStep.Advance;
    }

    /// <summary>
    /// Returns the node's right edge if placed at position. 11799 nodes compute their own width,
    /// and the last one that fits completely is remembered for BackOffToBreak.
    /// </summary>
    private int MeasureCurrentEnd()
    {
        SpecialCharRun specialRun;
        int end;
        if (CurrentNode().TypeCode == 11799)
        {
            specialRun = (SpecialCharRun)CurrentNode();
            end = position + specialRun.ComputeWidth();
            if (availableWidth >= end)
            {
                lastFittingSpecialRun = specialRun;
            }
        }
        else
        {
            end = position + CurrentNode().GetWidth();
        }

        return end;
    }

    /// <summary>
    /// Acts only when a tab is pending and the current node is a 12803 node or a line break; the
    /// pending tab is then aligned and the tab state cleared.
    /// </summary>
    private LayoutStep HandlePendingTab()
    {
        if (lineState.PendingTab() == null ||
            (CurrentNode().TypeCode != 12803 && !NodeTypes.IsLineBreak(CurrentNode().TypeCode)))
        {
            return LayoutStep.Proceed;
        }

        this.ApplyPendingTab();

        LayoutStep step = LayoutStep.Advance;
        // In modern layout a repeated tab reaching another 12803 node ends the line behind the
        // pending tab, or behind its parent unless the tab is the root.
        if (UsesModernLayout() && lineState.IsTabRepeated() && CurrentNode().TypeCode == 12803)
        {
            InlineFactory tab = lineState.PendingTab();
            cursor.MoveBehind(ReferenceEquals(context.RootNode(), tab) ? tab : tab.Parent());
            breakResolved = true;
            step = LayoutStep.Stop;
        }

        lineState.Clear();
        return step;
    }

    /// <summary>
    /// Aligns the pending tab against the text end without trailing blanks, then moves the cursor
    /// back to the node after the tab, so the nodes after it are walked again from the aligned
    /// position.
    /// </summary>
    private void ApplyPendingTab()
    {
        int end = ExcludeTrailingSpaces(CurrentNode(), position);
        position = lineState.Align(CurrentNode(), end, availableWidth, false);
        // A pinned tab pushed past the limit makes the break provisional.
        if (lineState.PendingTab().IsPinned() && position > availableWidth)
        {
            breakResolved = false;
        }

        cursor.MoveTo(lineState.PendingTab().Next());
        isDecimalTab = lineState.GetTabAlignment() == ZenbeMex.TabAlignment.Decimal;
    }

    /// <summary>
    /// Example: right 5000, a whitespace node 100 wide, and two whitespace siblings of 100 before
    /// it give 4700. 12803 nodes return right unchanged.
    /// </summary>
    private static int ExcludeTrailingSpaces(LayoutNode11 node, int right)
    {
        if (node.TypeCode != 12803)
        {
            if (node.GetKind() == ContentKind2.Whitespace)
            {
                right -= node.GetWidth();
            }

            for (LayoutNode11 sibling = node.Previous();
                 sibling != null && sibling.GetKind() == ContentKind2.Whitespace;
                 sibling = sibling.Previous())
            {
                right -= sibling.GetWidth();
            }
        }

        return right;
    }

    /// <summary>
    /// Called for a node that does not fit. A hyphenation candidate is recorded only when
    /// hyphenation is on, none exists yet, analysis is enabled and the node ends past the limit.
    /// </summary>
    private LayoutStep TrackBreakCandidate(bool hyphenate, bool hasBreakOpportunity, bool analyze, int nodeEnd)
    {
        bool track = (context.HyphenationMode() != LayoutMode2.None && hyphenCandidate == null) & analyze && nodeEnd > availableWidth;
        if (track && IsBreakCandidate(CurrentNode()))
        {
            hyphenCandidatePosition = position;
            hyphenCandidate = CurrentNode();
        }

        if (hasBreakOpportunity)
        {
            int blankWidth;
            // At a break opportunity, a line break after the blanks ends the line behind that
            // break, so trailing blanks stay on this line.
            LayoutNode11 next = NextNonBlank(CurrentNode(), out blankWidth);
            if (NodeTypes.IsLineBreak(next.TypeCode) && !next.IsSuppressed)
            {
                cursor.MoveBehind(next);
                breakResolved = true;
                return LayoutStep.Stop;
            }

            if (track && IsBreakCandidate(next))
            {
                // The next word becomes the candidate. Its start is position plus the skipped
                // blank widths and the current node's width; example: 4000 + 200 + 300 = 4500.
                hyphenCandidatePosition = position + blankWidth + CurrentNode().GetWidth();
                hyphenCandidate = next;
            }
        }

        // A FootnoteItem that does not fit, with no pending tab, ends the line through
        // RewindToAnchor.
        if (CurrentNode() is FootnoteItem && lineState.PendingTab() == null)
        {
            this.RewindToAnchor();
            return LayoutStep.Stop;
        }

        return LayoutStep.Proceed;
    }

    /// <summary>
    /// Steps back once, then walks to earlier siblings within this context, or up to the parent for
    /// nodes of another context, until a 10754 node is found. The cursor moves behind that node, or
    /// behind the current node when none is found.
    /// </summary>
    private void RewindToAnchor()
    {
        breakResolved = true;
        if (!cursor.MovePrevious())
        {
            return;
        }

        LayoutNode11 node = CurrentNode();
        LayoutNode11 next;
        for (; node != null; node = next)
        {
            if (node.TypeCode == 10754)
            {
                break;
            }

            next = ReferenceEquals(node.GetContext(), context) ? node.Previous() : node.Parent();
        }

        node = node ?? CurrentNode();
        cursor.MoveBehind(node);
    }

    /// <summary>
    /// Runs only on the hyphenating pass. A 12803 node ends the line before itself.
    /// </summary>
    private LayoutStep HandleSoftBreak(bool isSoftBreak, ConnectionInfo rules)
    {
        if (CurrentNode().TypeCode == 12803)
        {
            cursor.MovePrevious();
            breakResolved = true;
            return LayoutStep.Stop;
        }

        if (isSoftBreak)
        {
            // A soft break skips blanks and zero-width nodes, and breaks behind the last blank
            // when the following node is breakable and the rules allow it; otherwise it returns
            // Advance.
            LayoutNode11 lastBlank = SkipBlanks(cursor);
            while (cursor.GetCurrent().IsZeroWidth)
            {
                cursor.MoveNext();
            }

            if (ParagraphLayout2.IsBreakableNode(CurrentNode()))
            {
                if (rules == null || !rules.PreventsBreak(cursor))
                {
                    cursor.MoveBehind(lastBlank);
                    breakResolved = true;
                    return LayoutStep.Stop;
                }
            }

            return LayoutStep.Advance;
        }

        return LayoutStep.Proceed;
    }

    /// <summary>
    /// Advances over nodes that fit, end the line, follow a soft break outside a tab, or have type
    /// 10528. Nothing advances here after a framed node.
    /// </summary>
    private LayoutStep AdvanceOverNode(bool isLineEnd, bool fits, bool hasNodeWithNotBreakableRun, bool softBreakOutsideTab)
    {
        if (hasNodeWithNotBreakableRun)
        {
            return LayoutStep.Proceed;
        }

        if (isLineEnd | fits | softBreakOutsideTab || CurrentNode().TypeCode == 10528)
        {
            if (NodeTypes.GetKind(CurrentNode().TypeCode) != ContentKind2.Digit)
            {
                isDecimalTab = false;
            }

            // ObjectMeasurer nodes are registered with the shape link manager and add no width
            // here; all other nodes add their width.
            ObjectMeasurer measurer = CurrentNode() as ObjectMeasurer;
            if (measurer != null)
            {
                ShapeLinkManager manager = context.GetDocument().GetShapeLinkManager();
                manager.AddNode((LayoutNode11)measurer);
                manager.Flush();
            }
            else
            {
                position += CurrentNode().GetWidth();
            }

            // Moves to the next node, not the next offset inside the node.
            cursor.MoveTo(CurrentNode().Next());
            return LayoutStep.Advance;
        }

        return LayoutStep.Proceed;
    }

    /// <summary>
    /// An unmeasurable node ends the line before itself, unless it is the root; the root is kept
    /// with width 0 so the line is never empty.
    /// </summary>
    private LayoutStep CheckUnmeasurable(ref int width)
    {
        if (width == int.MaxValue)
        {
            if (!ReferenceEquals(context.RootNode(), CurrentNode()))
            {
                cursor.MovePrevious();
                breakResolved = true;
                return LayoutStep.Stop;
            }

            width = 0;
        }

        return LayoutStep.Proceed;
    }

    /// <summary>
    /// Acts only when the overflowing node is first on the line, or is the first leaf after an
    /// anchored 12803 root. Such a node is kept, and the line stops right after it.
    /// </summary>
    private LayoutStep HandleOverflow()
    {
        LayoutNode11 root;
        if (!cursor.IsAtLineStart())
        {
            root = context.RootNode();
            if (ReferenceEquals(root, CurrentNode()) || root.TypeCode != 12803 || !root.IsAnchored() ||
                !ReferenceEquals(ElementCursor.FirstLeaf(root.Next()), CurrentNode()))
            {
                return LayoutStep.Proceed;
            }
        }

        breakResolved = true;
        bool isInlineTextbox = CurrentNode().TypeCode == 25604 && ((TextboxNode)CurrentNode()).GetNodeAdapter().IsInline();
        cursor.MoveNext();

        // If a line break follows, it ends this line too. After an inline textbox or a 21514 node,
        // legacy layout steps back before that break.
        if (NodeTypes.IsLineBreak(CurrentNode().TypeCode))
        {
            if (isInlineTextbox || CurrentNode().TypeCode == 21514)
            {
                if (!UsesModernLayout())
                {
                    cursor.MovePrevious();
                }
            }

            return LayoutStep.Stop;
        }

        // In modern layout, trailing blanks are also kept unless the paragraph uses the
        // complex-script justified style, and a 10528 node is stepped over.
        if (UsesModernLayout())
        {
            if (CurrentNode().IsBlank() && !IsJustifiedStyle(CurrentNode().GetParagraph()))
            {
                SkipBlanks(cursor);
            }

            if (CurrentNode().TypeCode == 10528)
            {
                cursor.StepOver();
                return LayoutStep.Stop;
            }

            if (!NodeTypes.IsLineBreak(CurrentNode().TypeCode))
            {
                cursor.MovePrevious();
            }

            return LayoutStep.Stop;
        }

        cursor.MovePrevious();
        return LayoutStep.Stop;
    }

    /// <summary>
    /// Decides whether an overflow stop is final. It returns Stop only for blanks with continuous
    /// breaks or a foreign bidi level; all other cases return Proceed, so Resolve and the back-off
    /// still follow.
    /// </summary>
    private LayoutStep DecideBreakAfterOverflow(ConnectionInfo rules)
    {
        if (CurrentNode().TypeCode == 12803)
        {
            breakResolved = true;
            return LayoutStep.Proceed;
        }

        // For nodes that are not positioned, a trailing 12803 leaf makes the break final only when
        // it is the paragraph's first leaf. Otherwise the rules decide: modern layout keys on
        // IsTerminal, legacy layout on AdjustLineHeight.
        if (CurrentNode().IsNotPositioned())
        {
            LayoutNode11 last = ElementCursor.LastLeaf(CurrentNode().Parent());
            if (last != null && last.TypeCode == 12803)
            {
                breakResolved = ReferenceEquals(last, ElementCursor.FirstLeaf(context.RootNode()));
            }
            else if (rules == null || !rules.KeepsTogether(cursor))
            {
                if (UsesModernLayout())
                {
                    breakResolved = !CurrentNode().IsTerminal();
                }
                else
                {
                    bool adjust = last != null && last.IsNotPositioned() && context.GetSettings().AdjustLineHeight();
                    breakResolved = !adjust;
                }
            }

            return LayoutStep.Proceed;
        }

        // 9217 and 10754 nodes that may hang past the margin keep the break final.
        if ((CurrentNode().TypeCode == 9217 && CurrentNode().TypeCode != 9747 || CurrentNode().TypeCode == 10754) &&
            CanHangAtLineEnd(CurrentNode()))
        {
            breakResolved = true;
            return LayoutStep.Proceed;
        }

        if (CurrentNode().IsBlank())
        {
            if (UsesContinuousBreaks(CurrentNode()) || HasForeignBidiLevel(CurrentNode()))
            {
                // Inside a blank followed by a line break, the cursor moves on so that break joins
                // this line.
                if (cursor.IsMidNode() && NodeTypes.IsLineBreak(ElementCursor.FirstLeaf(CurrentNode().Next()).TypeCode))
                {
                    cursor.MoveNext();
                }

                breakResolved = true;
                return LayoutStep.Stop;
            }
        }

        // Overflow while a decimal tab is active and the tab state holds a decimal point keeps the
        // current break.
        if (isDecimalTab && lineState.HasDecimalPoint())
        {
            breakResolved = true;
        }

        return LayoutStep.Proceed;
    }

    private LayoutNode11 CurrentNode()
    {
        return cursor.GetCurrent();
    }

    private bool UsesModernLayout()
    {
        return context.GetSettings().IsModernLayout();
    }

    /// <summary>
    /// 12803 nodes are measured by the tab state at the current position; other nodes by the
    /// cursor.
    /// </summary>
    private int MeasureCurrentNode()
    {
        if (CurrentNode().TypeCode != 12803)
        {
            return cursor.MeasureCurrent();
        }

        return lineState.MeasureTab(context, baseOffset, (InlineFactory)CurrentNode(), position);
    }

    /// <summary>
    /// Builds the node's metrics on first use and reads them from the node afterwards.
    /// </summary>
    private static NodeMetrics GetMetrics(LayoutNode11 node)
    {
        if (node.GetMetrics() == null)
        {
            NodeMetrics.Build(node);
        }

        return node.GetMetrics();
    }

    /// <summary>
    /// Border ranges matter only when page borders are shown, the type code qualifies, the node is
    /// not floating, and it has a border before or after.
    /// </summary>
    private static bool HasMeasuredRange(LayoutNode11 node)
    {
        return node.GetSettings().ShowPageBorders() && NodeMetrics.AppliesTo(node.TypeCode) && !node.IsFloating &&
               (node.HasBorderBefore() || node.HasBorderAfter());
    }

    /// <summary>
    /// Walks a probe backward from the cursor to the nearest legal break and moves the cursor
    /// there. Ranges with metrics are skipped as units. With a cost cache, candidates are tracked
    /// and the walk continues, and the path is recorded at the end. When the walk stops without
    /// moving the cursor, the overflow position is kept.
    /// </summary>
    private static void BackOffToBreak(ParagraphContext state, ElementCursor cursor, ConnectionInfo rules, bool indentAdded,
        SpecialCharRun lastSpecialRun, NodeCostCache cache, bool trimSpaces)
    {
        LayoutSettings settings = state.GetSettings();
        LayoutNode11 root = state.RootNode();
        ElementCursor probe = new ElementCursor(cursor);
        // The walk is bounded by the common root of the paragraph root and the current node.
        root = ElementCursor.CommonRoot(root, cursor.GetCurrent());

        InlineFactory anchoredTab = null;
        // An anchored 12803 node as the paragraph's last node stops the walk. If the cursor sits
        // on that node, it moves past it, plus one more step when a field or anchor marker
        // follows.
        if (state.LastNode().TypeCode == 12803)
        {
            InlineFactory lastTab = state.LastNode() as InlineFactory;
            if (lastTab.IsAnchored())
            {
                anchoredTab = lastTab;
            }
        }

        // While a tab is active, trailing blanks are not break points until the first non-blank
        // node is passed.
        bool stillTrimming = trimSpaces;
        bool reachedRoot = false;

        while (true)
        {
            if (probe.GetCurrent().GetMetrics() != null)
            {
                NodeMetrics metrics = probe.GetCurrent().GetMetrics();
                if (ReferenceEquals(metrics.GetStartNode(), root))
                {
                    break;
                }

                probe.MoveTo(metrics.GetStartNode());
                probe.MovePrevious();
                if (probe.GetCurrent().GetMetrics() != null)
                {
                    continue;
                }
            }

            LayoutNode11 current = probe.GetCurrent();

            if (ReferenceEquals(current, anchoredTab))
            {
                if (!ReferenceEquals(cursor.GetCurrent(), anchoredTab))
                {
                    break;
                }

                cursor.MoveNext();
                if (!cursor.IsMidNode() || cursor.GetCurrent().Next() == null ||
                    !NodeTypes.IsFieldMarker(cursor.GetCurrent().Next().TypeCode) &&
                    !NodeTypes.IsAnchorMarker(cursor.GetCurrent().Next().TypeCode))
                {
                    break;
                }

                cursor.MoveNext();
                break;
            }

            if (current.IsFloating)
            {
                break;
            }

            if (!current.IsBlank())
            {
                stillTrimming = false;
            }

            // A blank counts as a break unless legacy spacing is on and the blank is optional.
            bool keepsBlank = current.IsBlank() && !(AllowsNewLineSpacing(settings) && current.IsOptional());
            if (keepsBlank && !stillTrimming)
            {
                if (rules == null || !rules.AllowsBreakAt(probe))
                {
                    // With hit keys, each qualifying blank is tracked and the probe jumps behind
                    // the leaf after its parent. Once the root key has been passed, the path is
                    // recorded and the walk ends.
                    if (cache != null && cache.HasHitKeys())
                    {
                        if (reachedRoot)
                        {
                            cache.RecordPath(probe);
                            break;
                        }

                        if (cache.IsRootKey(probe.GetPosition()))
                        {
                            break;
                        }

                        cache.TryTrackKey(probe.GetPosition());
                        LayoutNode11 after = ElementCursor.LeafAfter(current.Parent(), root);
                        if (after.GetKind() == ContentKind2.LineEnd)
                        {
                            if (!probe.MovePrevious())
                            {
                                break;
                            }

                            continue;
                        }

                        probe.MoveBehind(after);
                        continue;
                    }

                    cursor.MoveTo(current, probe.GetOffset());
                    break;
                }
            }

            // Separators end the walk unless the trailing indent was added; the break goes behind
            // the leaf after the separator's parent, unless that leaf is a line end or the
            // separator is the root.
            if (current.GetKind() == ContentKind2.Separator && !indentAdded)
            {
                if (ReferenceEquals(current, root))
                {
                    break;
                }

                LayoutNode11 after = ElementCursor.LeafAfter(current.Parent(), root);
                if (after.GetKind() == ContentKind2.LineEnd)
                {
                    break;
                }

                cursor.MoveBehind(after);
                break;
            }

            if (ReferenceEquals(current, lastSpecialRun))
            {
                cursor.MoveTo(current);
                break;
            }

            // Break points are non-zero-width 11284 nodes with CanStretchSpaces, 11285 nodes with
            // AllowsSpaceBreak, and '-' characters in 9217 nodes with CanStretchSpaces.
            bool isBreakPoint;
            if (current.IsZeroWidth)
            {
                isBreakPoint = false;
            }
            else if (current.TypeCode == 11284 && CanStretchSpaces(settings) ||
                     current.TypeCode == 11285 && AllowsSpaceBreak(settings))
            {
                isBreakPoint = true;
            }
            else if (current.TypeCode == 9217 && probe.GetCurrentChar() == '-')
            {
                isBreakPoint = CanStretchSpaces(settings);
            }
            else
            {
                isBreakPoint = false;
            }

            // A break point is rejected if the rules forbid a break before it, if it lies in the
            // middle of a divisible node in modern layout, or if the node is protected.
            if (isBreakPoint && (rules == null || !rules.ForbidsBreakBefore(probe)) &&
                (!current.IsDivisible() || !probe.IsMidNode() || !settings.IsModernLayout()) &&
                !current.IsProtected())
            {
                if (cache == null)
                {
                    cursor.MoveTo(current, probe.GetOffset());
                    break;
                }

                // With a cache, the walk stops at the root key or when the key cannot be tracked;
                // otherwise it keeps looking for earlier candidates.
                if (cache.IsRootKey(probe.GetPosition()) || !cache.TryTrackKey(probe.GetPosition()))
                {
                    break;
                }
            }

            // A 9752 node that is not preceded by a boundary leaf becomes the break.
            if (current.TypeCode == 9752 && !PrecededByBoundary(current, root))
            {
                cursor.MoveTo(current);
                break;
            }

            if (rules != null)
            {
                if (rules.RequiresBreak(probe) || NodeTypes.IsLineBreak(current.TypeCode))
                {
                    if (cache == null)
                    {
                        cursor.MoveTo(current, probe.GetOffset());
                        break;
                    }

                    // A required break with a cache is tracked only if the cache already has an
                    // entry for it. Reaching the root key on a symbol marks the cache unreachable.
                    if (cache.IsRootKey(probe.GetPosition()) || !cache.HasEntry(probe.GetPosition()))
                    {
                        break;
                    }

                    cache.TryTrackKey(probe.GetPosition());
                }
                else if (cache != null && cache.IsRootKey(probe.GetPosition()) && current.IsSymbol())
                {
                    cache.MarkUnreachable();
                    break;
                }
            }

            // Nodes that are not positioned end the walk behind themselves, in modern layout
            // unless they are divisible and terminal or the root, and in legacy layout when line
            // height is not adjusted.
            if (current.IsNotPositioned() && (rules == null || !rules.ForbidsBreakBefore(probe)))
            {
                if (settings.IsModernLayout())
                {
                    if (!(current.IsDivisible() && (ReferenceEquals(current, root) || current.IsTerminal())))
                    {
                        cursor.MoveBehind(current);
                        if (current.IsDivisible())
                        {
                            cursor.MovePrevious();
                        }

                        break;
                    }
                }
                else if (!settings.AdjustLineHeight())
                {
                    cursor.MoveBehind(current);
                    break;
                }
            }

            // Offset 0 of the root is the lower bound of the walk.
            if (probe.GetOffset() == 0 && ReferenceEquals(current, root))
            {
                break;
            }

            if (cache != null && cache.IsRootKey(probe.GetPosition()))
            {
                reachedRoot = true;
                cache.MarkUnreachable();
            }

            probe.MovePrevious();
        }

        if (cache != null && !cache.IsRootKey(probe.GetPosition()))
        {
            cache.RecordPath(probe);
        }
    }

    /// <summary>
    /// Holds only when the settings need legacy layout; then optional blanks are not break points.
    /// </summary>
    internal static bool AllowsNewLineSpacing(LayoutSettings settings)
    {
        return settings.NeedsLegacyLayout();
    }

    /// <summary>
    /// Steps over consecutive blanks and returns the last one, or null when the current node is not
    /// blank.
    /// </summary>
    private static LayoutNode11 SkipBlanks(ElementCursor nodeCursor)
    {
        LayoutNode11 lastBlank = null;
        while (nodeCursor.GetCurrent().IsBlank())
        {
            lastBlank = nodeCursor.GetCurrent();
            nodeCursor.StepOver();
        }

        return lastBlank;
    }

    /// <summary>
    /// Picks the line's break key and sets the applied hyphenation mode and break flag to match.
    /// Forced mode takes any hyphenated result. Without alternatives the plain result stands, and a
    /// hyphenated key at the same position as the plain one is taken directly.
    /// </summary>
    private static CacheKey2 ChooseResult(CacheKey2 wordWrapInfo, CacheKey2 hyphenatedItem, CacheKey2 end,
        ParagraphContext state, LineLayoutState buffer, int hyphenationWidth)
    {
        state.SetAppliedMode(LayoutMode2.None);
        state.SetBreakFlag(false);

        if (state.HyphenationMode() == LayoutMode2.Forced)
        {
            state.SetAppliedMode(hyphenatedItem == null ? LayoutMode2.None : LayoutMode2.Forced);
            return hyphenatedItem ?? wordWrapInfo;
        }

        if (hyphenatedItem == null && end == null)
        {
            state.SetAppliedMode(LayoutMode2.None);
            state.SetBreakFlag(wordWrapInfo.IsMatch());
            return wordWrapInfo;
        }

        if (hyphenatedItem != null && end == null && wordWrapInfo.GetKey().IsSameAs(hyphenatedItem.GetKey()))
        {
            state.SetAppliedMode(LayoutMode2.Auto);
            state.SetBreakFlag(hyphenatedItem.IsMatch());
            return hyphenatedItem;
        }

        // Otherwise BreakChooser decides. A result matching the hyphenated key is Auto. Any other
        // result with IsMatch is also Auto but clears the break flag.
        CacheKey2 result = BreakChooser.Choose(state, buffer, wordWrapInfo, hyphenatedItem, end, hyphenationWidth);
        if (result.IsEquivalentTo(hyphenatedItem))
        {
            state.SetAppliedMode(LayoutMode2.Auto);
            state.SetBreakFlag(result.IsMatch());
        }
        else if (result.IsMatch())
        {
            state.SetAppliedMode(LayoutMode2.Auto);
            state.SetBreakFlag(false);
        }
        else
        {
            state.SetAppliedMode(LayoutMode2.None);
            state.SetBreakFlag(result.IsMatch());
        }

        return result;
    }

    /// <summary>
    /// Returns the first leaf after node that is not blank, adding up the widths of the blanks
    /// skipped; example: blanks of 120 and 80 give blankWidth 200.
    /// </summary>
    private static LayoutNode11 NextNonBlank(LayoutNode11 node, out int blankWidth)
    {
        LayoutNode11 next = ElementCursor.FirstLeaf(node.Next(), (LayoutNode11)null);
        blankWidth = 0;
        for (; next != null && next.IsBlank(); next = ElementCursor.FirstLeaf(next.Next()))
        {
            blankWidth = blankWidth + next.GetWidth();
        }

        return next;
    }

    /// <summary>
    /// Follows Next from from toward to and returns true if a 10754 node appears first, including
    /// to itself. If to is never reached, the walk goes to the end of the sibling chain.
    /// </summary>
    private static bool ContainsAnchor(LayoutNode11 from, LayoutNode11 to)
    {
        for (LayoutNode11 node = from; node != null; node = node.Next())
        {
            if (node.TypeCode == 10754)
            {
                return true;
            }

            if (ReferenceEquals(node, to))
            {
                break;
            }
        }

        return false;
    }

    /// <summary>
    /// Breakable nodes other than 12803 nodes can be hyphenation candidates.
    /// </summary>
    private static bool IsBreakCandidate(LayoutNode11 node)
    {
        return ParagraphLayout2.IsBreakableNode(node) && !(node.TypeCode == 12803);
    }

    /// <summary>
    /// True when the leaf after the node's parent, within root, exists and is a boundary.
    /// </summary>
    private static bool PrecededByBoundary(LayoutNode11 node, LayoutNode11 root)
    {
        LayoutNode11 after = ElementCursor.LeafAfter(node.Parent(), root);
        return after != null && after.IsBoundary();
    }

    /// <summary>
    /// Bidi paragraphs and settings without forced back-compat never hang. A leading breaking
    /// character always hangs, and symbols do not. Complex-script language on the run or the
    /// paragraph mark hangs, East Asian on both does not, and everything else hangs.
    /// </summary>
    private static bool CanHangAtLineEnd(LayoutNode11 node)
    {
        if (node.GetParagraph().GetFormat().IsBidi())
        {
            return false;
        }

        if (!node.GetSettings().ForceBackCompat())
        {
            return false;
        }

        if (CharClassifier2.IsBreakingChar(node.Text[0]))
        {
            return true;
        }

        if (node.IsSymbol())
        {
            return false;
        }

        if (EditingLanguageCheck.IsComplexScript(node.GetParagraph().GetMarkNode().GetRunFormat().GetLanguage()) ||
            EditingLanguageCheck.IsComplexScript(node.GetRunFormat().GetLanguage()))
        {
            return true;
        }

        if (EditingLanguageCheck.IsEastAsian(node.GetRunFormat().GetLanguage()) &&
            EditingLanguageCheck.IsEastAsian(node.GetParagraph().GetMarkNode().GetRunFormat().GetLanguage()))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Non-bidi back-compat paragraphs whose mark language is a complex script; their blanks count
    /// as text and are not skipped after an overflow.
    /// </summary>
    internal static bool IsJustifiedStyle(ContainerNode4 paragraph)
    {
        return !paragraph.GetFormat().IsBidi() &&
               EditingLanguageCheck.IsComplexScript(paragraph.GetMarkNode().GetRunFormat().GetLanguage()) &&
               paragraph.GetSettings().ForceBackCompat();
    }

    private static bool UsesContinuousBreaks(LayoutNode11 node)
    {
        return node.GetSettings().ContinuousBreaks();
    }

    private static bool HasForeignBidiLevel(LayoutNode11 node)
    {
        return node.BidiLevel != node.GetContext().GetParagraph().GetFormat().GetBidiLevel() &&
               !node.GetSettings().IsModernLayout();
    }

    /// <summary>
    /// Returns false for non-text nodes and LimitedSequence nodes. It also returns false for
    /// escaped emphasis marks in legacy layout with a nonzero LayoutMode, for text before a 21537
    /// node in legacy justification, and in modern layout without back-compat.
    /// </summary>
    internal static bool CanBreakAfter(LayoutNode11 node)
    {
        if (!NodeTypes.IsTextual(node.TypeCode))
        {
            return false;
        }

        if (node is LimitedSequence)
        {
            return false;
        }

        LayoutSettings settings = node.GetSettings();
        if (node.GetRunFormat().HasEmphasis() && CharEscaper.IsEscaped(node.GetRunFormat().GetEmphasis().GetMark()) &&
            !settings.IsModernLayout() && settings.LayoutMode() != 0)
        {
            return false;
        }

        int blankWidth;
        if (!settings.IsModernLayout() && settings.JustificationMode() != 0 &&
            NextNonBlank(node, out blankWidth).TypeCode == 21537)
        {
            return false;
        }

        if (settings.IsModernLayout() && !settings.ForceBackCompat())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Column, header/footer, note and comment parts count as secondary.
    /// </summary>
    private static bool IsSecondaryPart(DocumentPartKinds kind)
    {
        switch (kind)
        {
        case DocumentPartKinds.Column:
        case DocumentPartKinds.HeaderFooter:
        case DocumentPartKinds.Note:
            return true;
        }

        return kind == DocumentPartKinds.Comment;
    }

    /// <summary>
    /// Requires a word-wrapped, unshifted, non-bidi paragraph. Legacy back-compat qualifies unless
    /// the alignment is ThaiDistributed; modern layout qualifies only with Justify alignment.
    /// </summary>
    private static bool CanUseExtendedJustification(ParagraphContext state)
    {
        if (!state.GetParagraph().GetFormat().IsWordWrapped())
        {
            return false;
        }

        if (state.GetFrame().GetShift().GetAmount() > 0f)
        {
            return false;
        }

        if (state.IsBidi())
        {
            return false;
        }

        LayoutSettings settings = state.GetParagraph().GetSettings();
        bool legacy = !settings.IsModernLayout() && settings.ForceBackCompat() &&
                      !(state.GetParagraph().GetFormat().GetAlignment() == ZenbeMex.ParagraphAlignment.ThaiDistributed);
        bool modern = settings.IsModernLayout() &&
                      state.GetParagraph().GetFormat().GetAlignment() == ZenbeMex.ParagraphAlignment.Justify;
        return legacy | modern;
    }

    private sealed partial class LayoutStep
    {
        private readonly int code;

        private LayoutStep(int code)
        {
            this.code = code;
        }

        /// <summary>
        /// The three shared instances carry codes 1, -1 and 0.
        /// </summary>
        internal static readonly LayoutStep Stop = new LayoutStep(1);
        internal static readonly LayoutStep Advance = new LayoutStep(-1);
        internal static readonly LayoutStep Proceed = new LayoutStep(0);
    }

    private sealed partial class TabState
    {
        private bool hasOverflow;
        private bool isTracking;
        private ExtentItem extent;
        private readonly bool isBidi;
        private LayoutNode11 lastNode;

        internal TabState(bool isBidi)
        {
            this.isBidi = isBidi;
        }
    }

    private sealed partial class LineFlags
    {
        private bool hasBreak;
        private bool isSoft;

        public LineFlags()
        {
        }
    }

    private sealed partial class LineBreakContext
    {
        private bool hasPending;
        private LineRecord record;
        private NodeCostCache costCache;
        private int cost;
        private readonly ConnectionInfo rules;
        private bool isTracking;
        private readonly ElementCursor cursor;
        private TabInfo tabInfo;
        private readonly bool canSqueeze;
        private readonly bool canStretch;
        private readonly bool isJustifiedPart;

        /// <summary>
        /// Squeezing applies only when stretching is unavailable and the paragraph is in modern
        /// layout, justified or distributed, and has character or word spacing. Secondary parts
        /// also need extended justification to count as justified.
        /// </summary>
        internal LineBreakContext(ParagraphContext state, ElementCursor lineCursor)
        {
            cursor = lineCursor;
            rules = ConnectionInfo.Create(state.GetSettings(), false);
            this.SetPending(false);
            ZenbeMex.ParagraphAlignment alignment = ParagraphLayout2.GetAlignment(state);
            bool justified = alignment == ZenbeMex.ParagraphAlignment.Justify ||
                             alignment == ZenbeMex.ParagraphAlignment.Distributed;
            LayoutSettings settings = state.GetSettings();
            canStretch = CanStretch(justified, settings);
            ParagraphFormat2 format = state.GetParagraph().GetFormat();
            bool hasSpacing = format.HasCharacterSpacing() || format.HasWordSpacing();
            canSqueeze = (!canStretch && settings.IsModernLayout()) & justified & hasSpacing;
            isJustifiedPart = ParagraphLayouter2.IsSecondaryPart(state.GetStory().GetKind()) &&
                              ParagraphLayouter2.CanUseExtendedJustification(state);
        }
    }
}
