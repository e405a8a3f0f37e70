/// <summary>
/// Checks whether a selection collected around a break position is acceptable.
/// </summary>
internal sealed class CostModel
{
    /// <summary>
    /// FindBreak and FindBreakAt both call bzdh on this shared navigator and then let
    /// CollectSelection move it; MeasureWidth works on a new NodeNavigator2 built from it instead.
    /// </summary>
    private readonly NodeNavigator2 navigator;

    internal CostModel(NodeNavigator2 source)
    {
        this.navigator = new NodeNavigator2(source);
    }

    /// <summary>
    /// Finds a selection that ends at the given position, or null when it is not acceptable.
    /// </summary>
    internal CacheValue FindBreak(CacheKey4 key, int limit, bool isFirst, BreakPolicy policy, bool skipInline)
    {
        NodeNavigator2 previous, next;

        navigator.bzdh();
        CacheValue selection = CollectSelection(navigator, key, skipInline);
        bool accept = true;

        CharClass2 kind = CharacterClassifier.ClassifyNode(key.djvh());
        // A positive excess means limit is larger than the selection's cyys() value; halfSize uses
        // integer division, so a drzs() of 25 gives 12.
        int excess = limit - selection.cyys();
        int halfSize = key.djvh().Document().drzs() / 2;

        // previous is stepped with bzdf() and next with bzdg(), each from a navigator built from
        // the current one; the table-cell tests below compare these two neighbours.
        previous = new NodeNavigator2(this.navigator);
        previous.bzdf();
        next = new NodeNavigator2(navigator);
        next.bzdg();
        // A non-first break is refused outright when only the previous neighbour is a table cell,
        // and neither the current entity nor the next one is.
        if (isFirst == false && navigator.bzdo().IsTableCell() == false && previous.bzdo().IsTableCell() == true && next.bzdo().IsTableCell() == false)
            return null;

        // The branches are tried in order and the first match decides; when none matches, accept
        // stays true. In this branch every condition must hold: limit 30, cyys 20 and drzs 24 give
        // excess 10 and halfSize 12, so excess < halfSize passes.
        if (excess > 0) // Need the space
        {
            accept = StringHelper.IsValid(key.djvh().Text) && BreakRules.epyp(key.djvh(), key.djvq()) && key.djvh().GetLine().dhfm() == false && policy.drut(navigator) && excess < halfSize && key.djvh().Document().dsbg().cfvr().addp() == false;
        }
        else if (CharWidths.awqj(next.bzdo().EntityKind) && policy.drur(previous))
        {
            accept = true;
        }
        else if (kind == CharClass2.Section)
        {
            // && binds tighter than ||, so this accepts when drus(navigator) holds, or when limit
            // is at most halfSize on a non-first break.
            accept = policy.drus(navigator) || limit <= halfSize && isFirst == false;
        }
        else if (navigator.bzdo().IsTableCell() == true && policy.drur(navigator))
            accept = false;
        else if (previous.bzdo().IsTableCell() == true && policy.drur(previous))
            accept = true;
        else if (isFirst == true && kind != CharClass2.Cell)
            accept = false;
        else if (isFirst == true)
        {
            // A first break of Cell kind passes only when the previous neighbour is the key's own
            // entity or has the same GetPhase() value.
            accept = previous.bzdo() == key.djvh() || previous.bzdo().GetPhase() == key.djvh().GetPhase();
        }

        if (accept == false)
            return null;
        else
            return selection;
    }

    /// <summary>
    /// Finds a selection that ends at the given position, or null when it exceeds the limit.
    /// </summary>
    internal CacheValue FindBreakAt(CacheKey4 key, int limit, bool skipInline)
    {
        navigator.bzdh();
        CacheValue selection = CollectSelection(navigator, key, skipInline);
        // Only a cyys() strictly above limit is refused: cyys 20 with limit 20 gives 0, so the
        // selection is returned.
        return selection.cyys() - limit > 0 ? null : selection;
    }

    internal int MeasureWidth(CacheKey4 key)
    {
        var copy = new NodeNavigator2(this.navigator);
        copy.bzdh();
        return CountWidth(copy, key);
    }

    #region WatchSoftHangers

    /// <summary>
    /// Adds up a width from the navigator's entity toward the key's entity. It steps back with
    /// GetPrev() and steps forward with bzdg() only on the key entity. It stops after counting the
    /// entity whose position matches key.djvh() and key.djvi().
    /// </summary>
    private static int CountWidth(NodeNavigator2 navigator, CacheKey4 key)
    {
        LayoutEntity start = navigator.bzdo();
        int total = 0;

        CharClass2 kind;
        bool atEnd = false;
        while (!atEnd)
        {
            LayoutEntity entity = navigator.bzdo();
            kind = atEnd ? CharClass2.Row : CharacterClassifier.ClassifyNode(entity);

            atEnd = navigator.bzdo() == key.djvh() && navigator.bzdp() == key.djvi();
            // Section, SmartTag, Paragraph and Block kinds get drzs()/64 truncated to int, so
            // 100/64f (1.5625) gives 1; any other kind starts at 0.
            int step = kind == CharClass2.Section || kind == CharClass2.SmartTag || kind == CharClass2.Paragraph || kind == CharClass2.Block ?
                (int)(entity.Document().drzs() / 64f) : 0;

            TextRun4 run = entity as TextRun4;
            int kern = 0;

            if (run != null && run.HasPendingKern() && entity != key.djvh())
                kern += entity.Document().drzs() / 4;

            // A Line entity other than the start and the end uses half its average character
            // width: width 120 over 10 characters gives 6.
            if (kind == CharClass2.Line && entity != start && atEnd == false)
                step = entity.Width() / entity.CharCount / 2;

            // The key entity adds its step once. Any other entity adds step per character, one
            // character fewer when kerned, plus the kern: step 2, 5 characters and kern 32 give
            // 4*2+32 = 40.
            if (entity == key.djvh())
            {
                total += step;
                navigator.bzdg();
            }
            else
            {
                int count = entity.CharCount;
                if (kern != 0) count--;

                total += step * count;
                total += kern;
                navigator.bzdf(navigator.bzdo().GetPrev());
            }
        }

        return total;
    }

    #endregion

    /// <summary>
    /// Walks from the navigator's entity toward the key. Each entity whose layout CanExpand accepts
    /// goes into the CacheValue, paired with previous: the last non-key entity visited, or the
    /// first entity at the start.
    /// </summary>
    private static CacheValue CollectSelection(NodeNavigator2 navigator, CacheKey4 key, bool skipInline)
    {
        CharClass2 kind;
        TabStopLayout layout = null;
        LayoutEntity target;
        int width;

        CacheValue result = new CacheValue();
        LayoutEntity entity, first, previous;

        first = navigator.bzdo();
        previous = navigator.bzdo();

        bool watchFrom = false;
        bool inRow = first.dejv().eeee();

        bool atEnd = false;

        // The end of the selection is moved inside an embedded part.
        if (CharWidths.awqj(key.djvh().EntityKind))
        {
            var inner = new NodeNavigator2(navigator);
            inner.bzdf(key.djvh());
            inner.bzdf();
            // key is reassigned here, so the loop compares djvh() and djvi() against the position
            // inside the embedded part.
            key = inner.bzdq();
        }

        TextRun4 run;
        bool pendingKern;
        int scaled, offset;

        bool lineMarked = first.GetLine().dhfm();

        while (true)
        {
            entity = navigator.bzdo();
            kind = atEnd ? CharClass2.Row : CharacterClassifier.ClassifyNode(entity);

            // Once atEnd is set the navigator does not move, so the end entity is visited a second
            // time. On that visit kind is forced to Row, no layout is chosen, and the loop stops
            // at the break below.
            atEnd = entity == key.djvh() && navigator.bzdp() == key.djvi();

            layout = null;
            target = null;
            width = int.MinValue;

            run = entity as TextRun4;
            pendingKern = kind != CharClass2.Row && atEnd == false && run != null && (entity != key.djvh() || navigator.bzdt()) && run.HasPendingKern();

            if (pendingKern)
            {
                // A pending kern overrides the inline branch and the kind, and uses the
                // LineEndWithDrawable layout with argument 6.
                kind = CharClass2.Paragraph;
                layout = new TabStopLayout(nqu.LineEndWithDrawable, 6);
                target = entity;
            }
            else if (skipInline == false && entity.Document().dsbg().cfvr().addp() == false)
            {
                // watchFrom needs the end of the walk, inRow, an unmarked first line, and both
                // cgnt and epyp; it picks WatchFrom over InlineObject.
                watchFrom = atEnd && inRow && lineMarked == false && LineMetrics2.cgnt(entity) && BreakRules.epyp(entity, navigator.bzdr());

                if (kind == CharClass2.SmartTag || kind == CharClass2.Paragraph || kind == CharClass2.Block)
                {
                    layout = watchFrom ? new TabStopLayout(nqu.WatchFrom, 1) : new TabStopLayout(nqu.InlineObject, 2);
                    target = entity;
                }
            }

            // A plain Line entity is measured with its own Width() and treated as Paragraph. It
            // must not be the first entity, must not follow a table cell, and its first child must
            // not be a table cell.
            if (kind == CharClass2.Line && entity != first && ((BookmarkCheck)entity).IsPlain() && !previous.IsTableCell())
            {
                if (entity.GetFirstChild() == null || !entity.GetFirstChild().IsTableCell())
                {
                    layout = new TabStopLayout(inRow ? nqu.Row : nqu.Cell, 1);
                    kind = CharClass2.Paragraph;
                    target = entity;
                    width = target.Width();
                }
            }

            // A floating entity is never expanded.
            if (entity.IsFloating) layout = null;

            if (kind == CharClass2.SmartTag && target == first)
                layout = null;

            if (layout != null)
            {
                scaled = target.ComputeWidth(target.Document().drzs(), 1);
                // width keeps target.Width() when the Line branch set it; otherwise the
                // int.MinValue marker gives way to the ComputeWidth(drzs(), 1) result.
                if (width == int.MinValue) width = scaled;

                offset = layout.ComputeOffset(scaled, width);

                if (CanExpand(target, kind, offset, pendingKern))
                {
                    NodePair4 pair = new NodePair4(previous, entity);
                    result.cyys(pair, kind, layout.GetSpan(), offset, atEnd, watchFrom);
                }
            }

            if (kind == CharClass2.Row)
                break;
            else
                // If not end of selection, select the next entity.
                if (atEnd == false)
                {
                    if (entity == key.djvh())
                        navigator.bzdg();
                    else
                    {
                        previous = entity;
                        navigator.bzdf(navigator.bzdo().GetPrev());

                        // When the first entity is a Word, first moves to the new position, so the
                        // later Line and SmartTag checks compare against that entity.
                        if (kind == CharClass2.Word && first == entity)
                            first = navigator.bzdo();
                    }
                }
        }

        return result;
    }

    #region expand detection

    private static bool CanExpand(LayoutEntity entity, CharClass2 kind, int offset, bool pendingKern)
    {
        // An offset of zero or less is refused, and any entity kind other than the two listed is
        // never expanded.
        if (offset <= 0) return false;
        switch (entity.EntityKind)
        {
            case 9217:
            {
                TextRun4 run = entity as TextRun4;
                // The conditional binds last. A run that NeedsSpaceBetween under Paragraph kind is
                // refused. Any other run expands when its spacing exceeds offset, or, with no
                // pending kern, when its last character has the same font class.
                return run.NeedsSpaceBetween() && kind == CharClass2.Paragraph ? false : run.GetSpacing() > offset || !pendingKern && EndsWithSameFontClass(run);
            }
            case 10754:
                return entity.Width() - offset > 0;
        }

        return false;
    }

    private static bool EndsWithSameFontClass(TextRun4 run)
    {
        // Reads the last character, so Text must hold at least one character.
        return run.HasSameFontClass((int)run.Text[run.Text.Length - 1]);
    }

    #endregion
}
