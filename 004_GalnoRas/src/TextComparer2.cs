internal static partial class TextComparer2
{
    /// <summary>
    /// Any exception from tty is logged with its message and replaced by a
    /// DocumentComparisonException that carries only a fixed message, so the original appears only
    /// in the log.
    /// </summary>
    internal static System.Collections.Generic.List<IChangeInfo> CompareText(System.Collections.Generic.List<IChildNode> source, System.Collections.Generic.List<IChildNode> target, GalnoRas.Comparison.Options.CompareOptions options, IContainerProvider provider)
    {
        try
        {
            return tty(source, target, options, provider);
        }
        catch (System.Exception ex)
        {
            LoggerHub.LogError("Fatal error in CompareText" + ex.Message, ex);
            throw new GalnoRas.Comparison.Common.Exceptions.DocumentComparisonException("Error occurred in comparing Text documents");
        }
    }

    /// <summary>
    /// Yields one NotModified entry when the strings are ordinally equal and a whole-string Deleted
    /// then Inserted pair at Low detail. Otherwise it yields one entry per ChangeDescriptor from a
    /// character-level diff.
    /// </summary>
    private static void CompareStrings(string source, string target, System.Collections.Generic.List<IChangeInfo> changes, GalnoRas.Comparison.Options.CompareOptions options, IContainerProvider provider)
    {
        // This check is case-sensitive even when the diff below ignores case, so "Cat" and "cat"
        // still go on to the Low or diff branch.
        if (source == target)
        {
            IChangeInfo info = provider.Container();
            info.SetKind(GalnoRas.Comparison.Options.ChangeType.NotModified);
            info.SetText(source);
            changes.Add(info);
            return;
        }

        if (options.DetalisationLevel == GalnoRas.Comparison.Options.DetalisationLevel.Low)
        {
            IChangeInfo info = provider.Container();
            info.SetKind(GalnoRas.Comparison.Options.ChangeType.Deleted);
            info.SetText(source);
            changes.Add(info);

            info = provider.Container();
            info.SetKind(GalnoRas.Comparison.Options.ChangeType.Inserted);
            info.SetText(target);
            changes.Add(info);
            return;
        }

        TextSplitter splitter = new TextSplitter();
        var aChars = splitter.SplitIntoCharacters(source);
        var bChars = splitter.SplitIntoCharacters(target);
        DiffEngine engine = new DiffEngine();
        // Every level except High compares characters with OrdinalIgnoreCase, and High uses
        // Ordinal. Both character lists are passed whole, from index 0 to their counts.
        var result = engine.wth(aChars, 0, aChars.Count, bChars, 0, bChars.Count, options.DetalisationLevel != GalnoRas.Comparison.Options.DetalisationLevel.High ? System.StringComparer.OrdinalIgnoreCase : System.StringComparer.Ordinal);
        IChangeInfo info1;

        foreach (ChangeDescriptor change in result)
        {
            info1 = provider.Container();
            info1.SetKind(change.GetKind());
            info1.SetText(change.GetText());
            changes.Add(info1);
        }
    }

    /// <summary>
    /// Writes a Deleted entry for the source line and an Inserted entry for the target line at the
    /// same index, skipping a side whose entry is null. The index must be valid in both lists.
    /// </summary>
    private static void AddLineChanges(System.Collections.Generic.List<string> sourceLines, System.Collections.Generic.List<string> targetLines, int index, System.Collections.Generic.List<IChangeInfo> changes, IContainerProvider provider)
    {
        if (sourceLines[index] != null)
        {
            IChangeInfo info = provider.Container();
            info.SetKind(GalnoRas.Comparison.Options.ChangeType.Deleted);
            info.SetText(sourceLines[index]);
            changes.Add(info);
        }

        if (targetLines[index] != null)
        {
            IChangeInfo info = provider.Container();
            info.SetKind(GalnoRas.Comparison.Options.ChangeType.Inserted);
            info.SetText(targetLines[index]);
            changes.Add(info);
        }
    }

    /// <summary>
    /// Collapses each run of adjacent entries with the same Kind into one entry with their texts
    /// joined, so Deleted "a", Deleted "b", Inserted "c" becomes Deleted "ab", Inserted "c". Equal
    /// kinds that are not adjacent stay apart, and an empty list gives an empty result.
    /// </summary>
    private static System.Collections.Generic.List<IChangeInfo> MergeChanges(System.Collections.Generic.List<IChangeInfo> changes, IContainerProvider provider)
    {
        System.Collections.Generic.List<IChangeInfo> list = new System.Collections.Generic.List<IChangeInfo>();
        if (changes.Count > 0)
        {
            GalnoRas.Comparison.Options.ChangeType type = changes[0].Kind();

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            foreach (IChangeInfo change in changes)
            {
                if (change.Kind() == type)
                {
                    sb.Append(change.Text());
                }
                else
                {
                    IChangeInfo info = provider.Container();
                    info.SetKind(type);
                    info.SetText(sb.ToString());
                    list.Add(info);
                    type = change.Kind();
                    // The builder is seeded with the text of the change that starts the new run,
                    // so that text is not lost.
                    sb = new System.Text.StringBuilder(change.Text());
                }
            }

            // The last run is flushed only here, after the loop.
            IChangeInfo info1 = provider.Container();
            info1.SetKind(type);
            info1.SetText(sb.ToString());
            list.Add(info1);
        }

        return list;
    }
}
