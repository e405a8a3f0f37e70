/*
 * Rebuilds the runs of a paragraph range against a counterpart walker, creating runs whose
 * attributes merge those returned by counterpart.f() with the run the text came from. Apply builds
 * the walker, and Execute loops while Advance returns true; Advance calls Iha1RIl on both walkers.
 * In that loop Execute merges paragraph attributes when q() holds, pairs tables row by row and
 * cell by cell when r() holds (each cell recurses through Apply), and otherwise flushes collected
 * text. The overridden Iha1RIE, Iha1RIF and Iha1RID callbacks fill pendingText and deletedText and
 * track sourceRun. New runs are inserted before their source run, and the runs they replace are
 * removed only after the walk.
 */
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Tables;
using ZenbeMex.Markup;

internal sealed class FormatMergeWalker : Iha
{
    private readonly Paragraph endParagraph;
    private readonly Qha counterpart;
    /// <summary>
    /// Characters collected since the last flush; Iha1RID swaps this buffer with deletedText, so
    /// neither field is readonly.
    /// </summary>
    private StringBuilder pendingText = new StringBuilder();
    private StringBuilder deletedText = new StringBuilder();
    private Run currentRun;
    /// <summary>
    /// Text for currentRun; ApplyRunText writes it into the run and empties it.
    /// </summary>
    private readonly StringBuilder runText = new StringBuilder();
    /// <summary>
    /// Source runs whose text has moved into new runs; they stay in the tree until the walk ends,
    /// so FlushRun can still insert before them.
    /// </summary>
    private readonly List<Run> replacedRuns = new List<Run>();
    /// <summary>
    /// Run the pending text came from; new runs are inserted directly before it.
    /// </summary>
    private Run sourceRun;
    private Run deletedRun;
    /// <summary>
    /// While set, the character callbacks and the flushing branch of Execute do nothing.
    /// </summary>
    private bool isSkipping;

    private FormatMergeWalker(IEnumerable<Node> nodes, Paragraph startParagraph, Paragraph endParagraph, Qha counterpart)
        : base(nodes, startParagraph)
    {
        this.endParagraph = endParagraph;
        this.counterpart = counterpart;
    }

    /// <summary>
    /// Passed with attrsAfter to h().F in FlushRun when deciding whether currentRun can take more
    /// text.
    /// </summary>
    private static readonly int[] IgnoredAttributeKeys = { 30, 40, 265 };

    internal static void Apply(IEnumerable<Node> nodes, Paragraph startParagraph,
        Paragraph endParagraph, Qha counterpart, Paragraph counterpartEnd)
    {
        FormatMergeWalker walker = new FormatMergeWalker(nodes, startParagraph, endParagraph, counterpart);
        walker.Execute(counterpartEnd);
    }

    private void Execute(Paragraph counterpartEnd)
    {
        while (Advance())
        {
            if (q())
            {
                Paragraph source = counterpart.q() ?
                    counterpart.L() : counterpart.K();
                MergeCurrentParagraph(source);

                StopSkipping();
                counterpart.e();
            }
            else if (r())
            {
                CopyTable(O(), counterpart.O());
            }
            else if (!isSkipping)
            {
                FlushRun(counterpart.f(), false);
                if (counterpart.q())
                {
                    StartSkipping();
                    counterpart.d();
                }
            }
        }

        // Held text is written out before RemoveReplacedRuns detaches the runs that new runs are
        // anchored to.
        FinishRevision();
        RemoveReplacedRuns();

        // CopyCell passes null here for single-paragraph cells, so the end paragraph is then left
        // unmerged.
        if (counterpartEnd != null)
            MergeParagraph(endParagraph, counterpartEnd.K(), counterpartEnd.P());

        // A K() paragraph other than endParagraph gets only the mergeRsids value, with no
        // attribute merge.
        if (K() != null && K() != endParagraph && counterpart.K() != null)
            MergeParagraph(K(), counterpart.K().K(), null);
    }

    private void MergeCurrentParagraph(Paragraph source)
    {
        if (L() == null)
            return;

        // A null source still merges attributes, only without a mergeRsids value.
        MergeParagraph(L(), source != null ? source.K() : null,
            counterpart.f());
    }

    private bool Advance()
    {
        if (!counterpart.Iha1RIl())
            return false;

        if (!Iha1RIl())
            return false;

        if (!counterpart.r() && !r())
            return true;

        // At least one side holds r(): the current paragraph is merged, held text is finished
        // through StartSkipping, and both walkers step until r() holds. If either side fails to
        // get there, the walk ends.
        Paragraph source = counterpart.L() ?? counterpart.K();
        MergeCurrentParagraph(source);

        StartSkipping();

        return SkipToTable(counterpart) && SkipToTable(this);
    }

    private static bool SkipToTable(Iha walker)
    {
        if (walker.Iha1RIx())
            return walker.r();

        while (!walker.r())
        {
            if (!walker.Iha1RIl())
                return false;
        }

        return true;
    }

    private static void CopyTable(Table source, Table destination)
    {
        source.J().Df1RIg();

        Clone<cdb>(destination.J()).v(source.J());

        IEnumerator<Row> destinationRowE = destination.Rows.l<Row>();
        Row destinationRow = null;

        // Rows pair by position. Once destination rows run out, each remaining source row pairs
        // with the last destination row, so 3 source and 2 destination rows give 1-1, 2-2, 3-2. An
        // empty destination returns at once.
        foreach (Row sourceRow in source.Rows)
        {
            if (destinationRowE.MoveNext())
            {
                destinationRow = destinationRowE.Current;
            }
            else if (destinationRow == null)
            {
                return;
            }

            CopyRow(sourceRow, destinationRow);
        }
    }

    private static void CopyRow(Row source, Row destination)
    {
        source.m(Clone<cdb>(destination.l()));

        IEnumerator<Cell> sourceCellE = source.Cells.l<Cell>();
        IEnumerator<Cell> destinationCellE = destination.Cells.l<Cell>();

        // Cells pair by position and stop at the shorter row.
        while (sourceCellE.MoveNext() && destinationCellE.MoveNext())
        {
            Cell sourceCell = sourceCellE.Current;
            Cell destinationCell = destinationCellE.Current;

            CopyCell(sourceCell, destinationCell);
        }
    }

    private static void CopyCell(Cell source, Cell destination)
    {
        source.j(Clone<zcb>(destination.i()));

        rva sourceRange = new rva(source.FirstParagraph, source.LastParagraph);
        Qha destinationRange = new Qha(new rva(destination.FirstParagraph, destination.LastParagraph), destination.FirstParagraph);

        // Each cell is merged by a fresh walker over its own paragraphs.
        Apply(sourceRange, source.FirstParagraph, source.LastParagraph, destinationRange,
            source.FirstParagraph != source.LastParagraph ? destination.LastParagraph : null);
    }

    private void FlushRun(jbb attrsAfter, bool isLastRun)
    {
        // A new run is needed when there is none, when h().F rejects attrsAfter, or when
        // currentRun and sourceRun straddle a structured document tag boundary.
        if (currentRun == null || !currentRun.h().F(attrsAfter, IgnoredAttributeKeys) || IsSdtBoundary(currentRun, sourceRun))
        {
            ApplyRunText();

            // With nothing pending, no empty run is created.
            if (pendingText.Length == 0)
            {
                currentRun = null;
                return;
            }

            // sourceRun must be set whenever text is pending, as Iha1RIE does. Pending "ab" with
            // no current run gives an empty run before sourceRun that receives "ab" when closed.
            currentRun = new Run(sourceRun.Document, string.Empty, MergeAttributes(attrsAfter,
                sourceRun.h()));
            sourceRun.ParentNode.InsertBefore(currentRun, sourceRun);
            if (sourceRun.ParentNode.NodeType == NodeType.StructuredDocumentTag)
            {
                StructuredDocumentTag sdt = (StructuredDocumentTag)sourceRun.ParentNode;
                sdt.Aa(MergeAttributes(attrsAfter, sdt.ya()));
            }
        }

        if (pendingText.Length != 0)
        {
            runText.Append(pendingText);
            ClearPendingText();
        }

        // Closing the run makes the next flush start a new one.
        if (isLastRun || v())
        {
            ApplyRunText();

            currentRun = null;
        }
    }

    private static jbb MergeAttributes(jbb left, jbb right)
    {
        return MergeAttributes(left, right, true);
    }

    private static jbb MergeAttributes(jbb left, jbb right, bool recreateRevisionsView)
    {
        jbb merged = Clone(left, recreateRevisionsView);
        right.q(merged, 265);
        return merged;
    }

    private static void MergeParagraph(Paragraph left, cwa mergeRsids, jbb right)
    {
        if (mergeRsids != null)
        {
            left.L(Clone(mergeRsids, false));
        }

        if (right != null)
        {
            left.Q(MergeAttributes(right, left.P(), false));
        }
    }

    private static T Clone<T>(T source) where T : bwa
    {
        return Clone(source, true);
    }

    private static T Clone<T>(T source, bool recreateRevisionsView) where T : bwa
    {
        T result = sY.a(source);
        if (recreateRevisionsView)
        {
            ((Df)result).Df1RIo(12);
            ((Df)result).Df1RIo(14);
            result.bwa1RIb();
        }
        return result;
    }

    private void FinishRevision()
    {
        // SetSourceRun returns false when deletedRun already is sourceRun, including both null;
        // only then is sourceRun trimmed.
        if (!SetSourceRun(deletedRun))
            TrimSourceRun();

        sourceRun = null;
        deletedRun = null;

        ApplyRunText();
        currentRun = null;
        ClearPendingText();
        deletedText.Length = 0;
    }

    private void ApplyRunText()
    {
        if (currentRun == null)
            return;

        currentRun.Text = runText.ToString();
        runText.Length = 0;
    }

    private void TrimSourceRun()
    {
        if (sourceRun == null)
            return;

        // Drops the first G() characters, so "Hello" with G() of 2 becomes "llo". A G() beyond the
        // length throws.
        sourceRun.Text = sourceRun.Text.Substring(G(),
            sourceRun.Text.Length - G());
    }

    private void RecordCurrentDeletedChar()
    {
        if (u())
            RecordDeletedChar(J().Text[G()]);
    }

    private void ClearPendingText()
    {
        pendingText.Length = 0;
    }

    private void RemoveReplacedRuns()
    {
        foreach (Run run in replacedRuns)
            run.Remove();
    }

    private void StartSkipping()
    {
        if (isSkipping)
            return;

        // Held text is written out first, since input is ignored while skipping.
        FinishRevision();

        isSkipping = true;
    }

    private void StopSkipping()
    {
        if (!isSkipping)
            return;

        RecordCurrentDeletedChar();
        isSkipping = false;
    }

    protected override void Iha1RIC()
    {
        if (isSkipping)
            return;

        FlushRun(counterpart.f(), true);
    }

    protected override void Iha1RIE(char ch)
    {
        if (isSkipping)
            return;

        SetSourceRun(J());
        pendingText.Append(ch);
    }

    protected override void Iha1RIF(char ch)
    {
        if (isSkipping)
            return;

        RecordDeletedChar(ch);
    }

    private void RecordDeletedChar(char ch)
    {
        deletedText.Append(ch);
        deletedRun = J();
    }

    protected override void Iha1RID()
    {
        if (isSkipping)
            return;

        SetSourceRun(deletedRun);
        deletedRun = null;

        ClearPendingText();

        // Pending "x" and deleted "ab" become pending "ab" and an empty deletedText.
        StringBuilder tmp = pendingText;
        pendingText = deletedText;
        deletedText = tmp;
    }

    private bool SetSourceRun(Run run)
    {
        if (sourceRun == run)
            return false;

        if (sourceRun != null)
            replacedRuns.Add(sourceRun);

        if (sourceRun != null && run != null)
        {
            // The flush runs while sourceRun still names the old run, so the closed run is
            // anchored before it.
            if (!ReferenceEquals(sourceRun.h().Ea(), run.h().Ea())
                || IsSdtBoundary(sourceRun, run))
            {
                FlushRun(counterpart.f(), true);
            }
        }

        sourceRun = run;
        return true;
    }

    private static bool IsSdtBoundary(Node a, Node b)
    {
        // Two runs in the same paragraph give false.
        return a.ParentNode != b.ParentNode && (a.ParentNode.NodeType == NodeType.StructuredDocumentTag || b.ParentNode.NodeType == NodeType.StructuredDocumentTag);
    }

    internal override bool Iha1RIx()
    {
        // SkipToTable therefore steps this walker until r() holds.
        return false;
    }
}
