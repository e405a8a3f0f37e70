/*
 * Aligns two sequences of cell lists, where each cell is a list of IMetadataBlock, by handing
 * SequenceDiffer2 a scoring callback (CompareItems) and an equality callback (AreEqual).
 * AlignCellListsWithKeys stores the key index arrays in fields and then calls AlignCellLists,
 * which stores the options in a field. CompareItems reads all three fields while the differ runs,
 * so they must be set before Align starts. The fields stay on the instance after a call, so a
 * later direct AlignCellLists call still sees keys from an earlier keyed call.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;

internal sealed class CellListAligner {
    private CompareOptions options;
    private int[] sourceKeys;
    private int[] targetKeys;
    /// <summary>
    /// A nonzero result from the object comparison is returned as is. Only ties go on to a text
    /// comparison of the blocks.
    /// </summary>
    private int CompareItems<T>(T first, T second) {
        TextComparer comparer = new TextComparer(options);
        int result = comparer.CompareObjects<T>(first, second);
        if (result != 0) {
            return result;
        }
        List<IMetadataBlock> firstBlocks = (object)first as List<IMetadataBlock>;
        List<IMetadataBlock> secondBlocks = (object)second as List<IMetadataBlock>;
        // All three conditions must hold before the keyed text is used. Setting just one of the
        // two key arrays is enough to satisfy the third.
        bool[] conditions = new bool[3];
        conditions[0] = firstBlocks != null;
        conditions[1] = secondBlocks != null;
        conditions[2] = sourceKeys != null || targetKeys != null;
        if (BoolArrays.AllTrue(conditions)) {
            return comparer.CompareTexts(DocumentUtils.JoinSelectedItems(sourceKeys, firstBlocks).Trim(), DocumentUtils.JoinSelectedItems(targetKeys, secondBlocks).Trim(), options.SeparatorRegex, options.SpecialSymbols, true, 12, true);
        }
        // Without keys, each side is its block names joined with spaces and trimmed. For example,
        // blocks named A and B give " A B", which becomes "A B". A null or empty list gives "".
        string firstText = "";
        if (firstBlocks != null) {
            foreach (IMetadataBlock block in firstBlocks) {
                firstText = firstText + " " + block.Name();
            }
        }
        string secondText = "";
        if (secondBlocks != null) {
            foreach (IMetadataBlock block in secondBlocks) {
                secondText = secondText + " " + block.Name();
            }
        }
        return comparer.CompareTexts(firstText.Trim(), secondText.Trim(), options.SeparatorRegex, options.SpecialSymbols, true, 12, true);
    }
    /// <summary>
    /// Keys are stored before aligning because CompareItems reads them during the differ's
    /// callbacks.
    /// </summary>
    internal List<List<IMetadataBlock>>[] AlignCellListsWithKeys(IList<List<IMetadataBlock>> source, IList<List<IMetadataBlock>> target, CompareOptions compareOptions, int[] sourceKeys, int[] targetKeys) {
        this.sourceKeys = sourceKeys;
        this.targetKeys = targetKeys;
        // Any exception is logged with its original detail and replaced by AlignmentException2
        // with a fixed message. Callers see only the new exception.
        try {
            return AlignCellLists(source, target, compareOptions);
        } catch (Exception ex) {
            LoggerHub.LogError("Fatal error in Aligner", ex);
            throw new AlignmentException2("Error occurred in align document's CellList");
        }
    }
    /// <summary>
    /// Calls Equals on first, so a null first throws. For List&lt;T&gt;, Equals is reference
    /// equality, so two lists match only if they are the same instance.
    /// </summary>
    internal static bool AreEqual<T>(T first, T second) {
        return first.Equals(second);
    }
    /// <summary>
    /// Sets options but leaves sourceKeys and targetKeys as they were.
    /// </summary>
    internal List<List<IMetadataBlock>>[] AlignCellLists(IList<List<IMetadataBlock>> source, IList<List<IMetadataBlock>> target, CompareOptions compareOptions) {
        options = compareOptions;
        SequenceDiffer2<List<IMetadataBlock>> differ = new SequenceDiffer2<List<IMetadataBlock>>(new SequenceDiffer2<List<IMetadataBlock>>.AlignDelegate(CompareItems<List<IMetadataBlock>>), new SequenceDiffer2<List<IMetadataBlock>>.EqualityDelegate(AreEqual<List<IMetadataBlock>>));
        return differ.Align(source, target);
    }
}
