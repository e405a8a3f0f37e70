/*
 * Compares two texts line by line and then character by character inside lines that changed. Both
 * texts are split on the delimiters given in the options. TextComparer aligns the two line lists,
 * with null marking a line present on one side only. Each aligned pair then becomes
 * ChangeDescriptor entries, added in line order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Comparison.Options;

internal sealed class TextDiffer
{
    internal List<ChangeDescriptor> CompareLines(string source, string target, CompareOptions options)
    {
        TextSplitter splitter = new TextSplitter();
        IList<string> sourceLines = splitter.SplitByRegex(source, options.DelimitersCollection);
        IList<string> targetLines = splitter.SplitByRegex(target, options.DelimitersCollection);
        // Grouping is repeated until both lists have the same length, because the loop below
        // indexes them in lockstep.
        do
        {
            TextComparer comparer = new TextComparer(options);
            List<string>[] groups = comparer.GetDifferenceGroups(sourceLines, targetLines);
            sourceLines = groups[0].ToArray();
            targetLines = groups[1].ToArray();
        }
        while (targetLines.Count != sourceLines.Count);
        int count = sourceLines.Count;
        List<ChangeDescriptor> list = new List<ChangeDescriptor>();
        for (int i = 0; i < count; i++)
        {
            // When both lines are present, identical lines are kept whole as NotModified, and
            // differing lines are broken into characters.
            if (targetLines[i] != null && sourceLines[i] != null)
            {
                if (targetLines[i] == sourceLines[i])
                {
                    list.Add(new ChangeDescriptor(ChangeType.NotModified, sourceLines[i]));
                }
                else
                {
                    IList<string> sourceChars = splitter.SplitIntoCharacters(sourceLines[i]);
                    IList<string> targetChars = splitter.SplitIntoCharacters(targetLines[i]);
                    DiffEngine engine = new DiffEngine();
                    // Case is ignored unless DetalisationLevel is High, so "A" against "a" counts
                    // as a change only at High.
                    IEqualityComparer<string> comparer = (options.DetalisationLevel != DetalisationLevel.High) ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
                    // Each range covers the whole character list of its line.
                    foreach (ChangeDescriptor item in engine.ComputeChanges(sourceChars, 0, sourceChars.Count, targetChars, 0, targetChars.Count, comparer))
                    {
                        list.Add(item);
                    }
                }
            }
            else
            {
                // A line present on only one side is Inserted or Deleted; a pair where both sides
                // are null adds nothing.
                if (targetLines[i] != null)
                {
                    list.Add(new ChangeDescriptor(ChangeType.Inserted, targetLines[i]));
                }

                if (sourceLines[i] != null)
                {
                    list.Add(new ChangeDescriptor(ChangeType.Deleted, sourceLines[i]));
                }
            }
        }

        return list;
    }
}
