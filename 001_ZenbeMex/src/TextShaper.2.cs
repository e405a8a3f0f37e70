/*
 * Abstract base for shaping strategies over layout entities and text runs. Subclasses must supply
 * counting, merging, copying, character lookup and the Prepare/Finish steps, while cluster support
 * is optional.
 */
using ZenbeMex.Shaping;

internal abstract class TextShaper
{
    /// <summary>
    /// The default returns null, meaning no clusters; subclasses override it to provide them.
    /// </summary>
    internal virtual Cluster[] GetClusters(LayoutEntity entity) {
        return null;
    }

    internal abstract int CountSpans(TextRun4 run);

    internal abstract int CountRuns(LayoutEntity entity);

    internal abstract int CountSpansInRange(TextRun4 run, int start, int end);

    internal abstract int CountRunsInRange(LayoutEntity entity, int index);

    internal abstract void MergeInto(BookmarkCheck first, BookmarkCheck second, int index);

    internal abstract void MergeSpans(TextRun4 source, TextRun4 target, int index);

    internal abstract void Merge(BookmarkCheck first, BookmarkCheck second);

    internal abstract void CopySpans(TextRun4 source, TextRun4 target);

    /// <summary>
    /// Does nothing unless overridden, matching the null default of GetClusters.
    /// </summary>
    internal virtual void ClearClusters(LayoutEntity entity) {
    }

    internal abstract void Prepare(LayoutEntity entity);

    internal abstract char GetCharAt(LayoutEntity entity, int index);

    internal abstract void Finish(LayoutEntity entity);
}
