/*
 * Reconciles neighbouring paragraph changes in a change list, editing the list in place. Each
 * adjacent pair of StyleChangeItem entries with at least one changed side goes through
 * RevisionMerger.MergeDocuments. Where one paragraph's edge run is Inserted and the other's facing
 * run Deleted, both runs are lifted into new paragraphs and compared with DocumentComparer7. If
 * the result is mostly unchanged text, the runs are removed and one Modified paragraph is inserted
 * between the pair. Any failure is logged and rethrown as ParagraphMergeException.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using System;

internal sealed class IntermediateParagraphBuilder
{
    #region Variables
    private readonly CompareOptions compareOptions;
    #endregion

    internal IntermediateParagraphBuilder(CompareOptions compareOptions) => this.compareOptions = compareOptions;

    internal void AddIntermediateParagraphs(System.Collections.Generic.List<IStyledChange> changes, IChangeProvider changeProvider)
    {
        try
        {
            ProcessParagraphPairs(changes, changeProvider);
        }
        catch (System.Exception ex)
        {
            LoggerHub.LogError("Fatal error in AddIntermediateParagraphs: ", ex);
            throw new ParagraphMergeException();
        }
    }

    public void ProcessParagraphPairs(List<IStyledChange> changes, IChangeProvider changeProvider)
    {
        RevisionMerger cd = new RevisionMerger(changeProvider);
        StyleChangeItem para1 = null;
        StyleChangeItem para2;

        // Starts at 1 so each step pairs changes[i] with changes[i - 1]; Count is re-read every
        // pass, so paragraphs inserted by MergeParagraphs are seen by the loop.
        for (int i = 1; i < changes.Count; i++)
        {
            para1 = changes[i] as StyleChangeItem;
            para2 = changes[i - 1] as StyleChangeItem;
            if (para1 != null && para2 != null)
            {
                if (para1.ChangeKind() != ChangeType.NotModified || para2.ChangeKind() != ChangeType.NotModified)
                {
                    cd.MergeDocuments(para2, para1);
                }
            }

            // Both entries must be non-empty paragraph collections; the type test on para2 also
            // fails when it is null.
            if (para1 != null && (para1 is IStringCollection && para2 is IStringCollection && para1.Children().Count > 0 && para2.Children().Count > 0))
            {
                // The earlier paragraph's last child and the later one's first child decide the
                // direction: inserted then deleted passes inverted false, deleted then inserted
                // passes true.
                if (para1.Children()[0].ChangeKind() == ChangeType.Deleted && para2.Children()[para2.Children().Count - 1].ChangeKind() == ChangeType.Inserted)
                {
                    MergeParagraphs(para2, para1, changes, ref i, false, changeProvider);
                }
                else if (para1.Children()[0].ChangeKind() == ChangeType.Inserted && para2.Children()[para2.Children().Count - 1].ChangeKind() == ChangeType.Deleted)
                {
                    MergeParagraphs(para2, para1, changes, ref i, true, changeProvider);
                }
            }

        }
    }

    private void MergeParagraphs(StyleChangeItem previous, StyleChangeItem current, List<IStyledChange> changes, ref int index, bool inverted, IChangeProvider changeProvider)
    {
        StyleChangeItem para;

		// With inverted false, previous is scanned for its trailing Inserted run and current for
		// its leading Deleted run; inverted swaps the two kinds.
		int firstDelIndex = FindLastIndexNot((inverted ? ChangeType.Deleted : ChangeType.Inserted), previous);
        int lastInsIndex = FindFirstIndexNot((inverted ? ChangeType.Inserted : ChangeType.Deleted), current);

		// Not inverted, the run from previous gets a leading break and the run from current a
		// trailing one; inverted swaps them.
		IStringCollection para1 = CreateParagraph(previous, !inverted, firstDelIndex + 1, previous.Children().Count);
		IStringCollection para2 = CreateParagraph(current, inverted, 0, lastInsIndex);

        var merger = new DocumentComparer7();
        List<IStyledChange> list = merger.CompareDocuments((ComparableRunContainer)para1, (ComparableRunContainer)para2, this.compareOptions, changeProvider);

        int iDeleted = 0, iAll = 0;
        foreach (IStyledChange item in list)
        {
            if (item.ChangeKind() == ChangeType.Deleted ||
                item.ChangeKind() == ChangeType.Inserted ||
                item.ChangeKind() == ChangeType.Added)
            {
                iDeleted += item.GetText().Trim().Length;
            }

            iAll += item.GetText().Trim().Length;
        }

		// The merge goes ahead only if changed trimmed text is under 80% of all trimmed text and
		// there is some text: with iAll 100, iDeleted 30 proceeds while 85 returns, leaving the
		// list and index untouched.
		if (!(iDeleted < (iAll * 0.8) && iAll != 0))
		{
			return;
		}

		// The paragraph that carried the leading break becomes the merged paragraph: para1 when
		// not inverted, para2 when inverted.
		para = inverted ? para2 as StyleChangeItem : para1 as StyleChangeItem;
		if (para != null)
		{
			para.Children(list);
			para.SetChangeKind(ChangeType.Modified);
			// Cuts the lifted runs out of their source paragraphs: with 5 children in previous and
			// firstDelIndex 2, children 3 and 4 are removed.
			previous.Children().RemoveRange(firstDelIndex + 1,
				previous.Children().Count - firstDelIndex - 1);
			current.Children().RemoveRange(0, lastInsIndex);

			// Inserting at index puts the merged paragraph between previous and current, moving
			// current one place later.
			changes.Insert(index, (IStyledChange)para);
		}

		// extra step to avoid double processing of same last item
		index += 1;
    }

    private static IStringCollection CreateParagraph(StyleChangeItem source, bool prependBreak, int start, int end)
    {
        // Fills a cloned, cleared copy of the source with children start through end - 1, plus a
        // "\r" break before or after them.
        var para1 = (IStringCollection) ((IStringCollection)source).Clone2();
        para1.Clear();

        if (prependBreak)
        {
            para1.Add6("\r");
        }

        for (int i = start; i < end; i++)
        {
            ((IChangeGroup)para1).AddChange(source.Children()[i], true);
        }

        if (!prependBreak)
        {
            para1.Add6("\r");
        }

        foreach (object item in para1)
        {
            ((IStyledChange)item).SetChangeKind(ChangeType.NotModified);
        }

        return para1;
    }

    #region Helper functions
    private static int FindLastIndexNot(ChangeType changeType, StyleChangeItem paragraph)
    {
        for (int i = paragraph.Children().Count - 1; i >= 0; i--)
        {
            if (paragraph.Children()[i].ChangeKind() != changeType)
            {
                return i;
            }
        }

        // Returns -1 when every child matches, so the whole paragraph forms the trailing run.
        return -1;
    }

    /// <summary>
    /// Unlike FindLastIndexNot, returns 0 when every child matches, so the leading run taken from
    /// current is then empty.
    /// </summary>
    private static int FindFirstIndexNot(ChangeType changeType, StyleChangeItem paragraph)
    {
        for (int i = 0; i < paragraph.Children().Count; i++)
        {
            if (paragraph.Children()[i].ChangeKind() != changeType)
            {
                return i;
            }
        }

        return 0;
    }
    #endregion
}
