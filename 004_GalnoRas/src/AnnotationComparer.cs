/*
 * Pairs the annotation shapes of two documents and marks each one as inserted, deleted or changed.
 * Shapes from every page of each document are gathered and aligned into two equal-length lists,
 * where a null stands for a gap. The lists are then walked position by position, and each matched
 * pair gets a style comparison followed by a run-level comparison. After the walk, each result's
 * change type is copied up through its chain of parents, so the result list must be complete
 * before that step.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Options;

internal static class AnnotationComparer
{
    internal static List<AlignedItem> CompareAnnotations(ComparisonDocumentBase source, ComparisonDocumentBase target, CompareOptions options, IDocumentElementFactory factory)
    {
        var result = new List<AlignedItem>();
        var aligner = new DocumentAligner();
        // aligned[0] holds the source slots and aligned[1] the target slots. The loop indexes both
        // by the source count, so the aligner must return lists of the same length.
        List<AlignedItem>[] aligned = aligner.AlignAnnotations(CollectAnnotations(source), CollectAnnotations(target), options);
        List<AlignedItem> sourceItems = aligned[0];
        List<AlignedItem> targetItems = aligned[1];
        for (int position = 0; position < sourceItems.Count; position++)
        {
            // A gap on the source side means the shape exists only in the target. Positions where
            // both sides are null add nothing to the result.
            if (sourceItems[position] == null && targetItems[position] != null)
            {
                ((ChangeElement)targetItems[position]).SetChangeType(ChangeType.Inserted);
                result.Add(targetItems[position]);
                string text = targetItems[position].JoinedText;
                // The log quotes at most the first 30 characters: a 45-character text is cut to
                // 30, and a 12-character one is kept whole.
                LoggerHub.LogTrace("Annotation (" + text.Substring(0, text.Length >= 30 ? 30 : text.Length)
                    + ") was added as Inserted with position " + position.ToString()
                    + " on page " + targetItems[position].GetDepth().ToString() + ".");
            }
            else if (sourceItems[position] != null && targetItems[position] == null)
            {
                ((ChangeElement)sourceItems[position]).SetChangeType(ChangeType.Deleted);
                result.Add(sourceItems[position]);
                string text = sourceItems[position].JoinedText;
                LoggerHub.LogTrace("Annotation (" + text.Substring(0, text.Length >= 30 ? 30 : text.Length)
                    + ") was added as Deleted with position " + position.ToString()
                    + " on page " + sourceItems[position].GetDepth().ToString() + ".");
            }
            else if (sourceItems[position] != null && targetItems[position] != null)
            {
                ((ChangeElement)targetItems[position]).SetChangeType(StyleComparer4.CompareStyles((ChangeElement)sourceItems[position], (ChangeElement)targetItems[position]));
                result = CompareRuns(targetItems[position], sourceItems[position], options, factory, result);
            }
        }

        return PropagateChanges(result);
    }

    private static List<AlignedItem> PropagateChanges(List<AlignedItem> items)
    {
        foreach (AlignedItem item in items)
        {
            PropagateToParent(item);
        }

        return items;
    }

    /// <summary>
    /// Walks up to the root and overwrites each ancestor's change type with this item's. When
    /// several items share a parent, the one latest in the list decides the parent's final type.
    /// </summary>
    private static void PropagateToParent(AlignedItem item)
    {
        if (item.Parent != null)
        {
            ((ChangeElement)item.Parent).SetChangeType(item.GetChangeType());
            PropagateToParent(item.Parent);
        }
    }

    /// <summary>
    /// If either side has no runs, the target is added to the result without comparing runs.
    /// </summary>
    private static List<AlignedItem> CompareRuns(AlignedItem target, AlignedItem source, CompareOptions options, IDocumentElementFactory factory, List<AlignedItem> result)
    {
        var comparer = new ParagraphComparer3();
        if (source.Runs == null || target.Runs == null)
        {
            result.Add(target);
            return result;
        }

        // The aligned runs are stored on the target only when at least one of them carries a
        // change.
        List<IRecordSet> runs = comparer.AlignParagraphs(source.Runs, target.Runs, options, factory, null);
        bool changed = false;
        foreach (IRecordSet run in runs)
        {
            if (run.GetChangeType() != ChangeType.NotModified)
            {
                changed = true;
                break;
            }
        }

        if (changed)
        {
            target.Runs = runs;
            ((ChangeElement)target).SetChangeType(ChangeType.Modified);
            result.Add(target);
        }
        else
        {
            result.Add(target);
        }

        return result;
    }

    /// <summary>
    /// Flattens the shapes in the order the pages and their shapes are returned, which is the order
    /// the aligner receives them in.
    /// </summary>
    private static List<AlignedItem> CollectAnnotations(ComparisonDocumentBase document)
    {
        var annotations = new List<AlignedItem>();
        foreach (PageChangeBase page in document.GetChanges())
        {
            foreach (AlignedItem shape in page.GetShapes())
            {
                annotations.Add(shape);
            }
        }

        return annotations;
    }
}
