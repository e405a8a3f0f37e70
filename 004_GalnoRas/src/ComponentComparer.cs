using GalnoRas.Comparison.Options;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scores pairs of document components against each other and aligns them into two parallel lists,
/// one for the source and one for the target.
/// </summary>
internal sealed class ComponentComparer
{
    private int[] sourceIndexes;
    private int[] targetIndexes;
    private readonly TextComparer textComparer;
    private GalnoRas.Comparison.Options.CompareOptions compareOptions;

    public ComponentComparer(GalnoRas.Comparison.Options.CompareOptions options)
    {
        this.textComparer = new TextComparer(options);
        this.compareOptions = options;
    }

    /// <summary>
    /// Determines whether the specified objects are equal
    /// </summary>
    internal static bool AreEqual<T>(T a, T b)
    {
        return false;
    }

    /// <summary>
    /// Check documents components for equal
    /// </summary>
    /// <typeparam name="T">Type of component</typeparam>
    /// <param name="a">Source component</param>
    /// <param name="b">Target component</param>
    /// <returns></returns>
    private int ComputeSimilarity<T>(T a, T b)
    {
        // A non-zero score from the generic object comparison is final. The type-specific rules
        // below run only when it returns 0.
        int x = this.textComparer.CompareObjects<T>(a, b);
        if (x != 0)
        {
            return x;
        }

        int y = 0;

        // Case order matters. Named components are tried first, then image elements, then parts,
        // and parts only when the target is also a part.
        switch ((object)a)
        {
            case NamedComponentBase namedSourceObject:
                y = this.CompareNamed(namedSourceObject, b as NamedComponentBase);
                break;
            // IsEmptyBlock returns true for anything that is not a BinaryBlockBase, so such image
            // elements always reach the byte comparison.
            case ImageElement _ when IsEmptyBlock(a as ChangeStateBase):
                y = this.CompareBinary(a as ChangeStateBase, b as ChangeStateBase);
                break;
            case DocumentPartBase partSourceObject when b is DocumentPartBase:
                y = this.CompareParts(partSourceObject, b as DocumentPartBase);
                break;
            default:
                // Only a source with a non-null item name falls back to name comparison. Anything
                // else keeps the score of 0.
                if (a is ChangeStateBase && (a as ChangeStateBase).ItemName() != null)
                {
                    return this.CompareItemNames<T>(a, b);
                }

                break;
        }

        return y;
    }

    /// <summary>
    /// Compares in detail two document parts
    /// </summary>
    /// <param name="a">Source document part</param>
    /// <param name="b">Target document part</param>
    /// <returns></returns>
    private int CompareParts(DocumentPartBase a, DocumentPartBase b)
    {
        // Identical Text3 scores +20 and anything else scores -20.
        int num = (a.Text3() == b.Text3()) ? 20 : -20;
        // With an item name, a part scores 20 when the texts match or the names compare
        // positively. CompareItemNames runs only when the texts differ. Without an item name the
        // text score stands.
        if (a.ItemName() != null && (num > 0 || this.CompareItemNames(a, b) > 0))
        {
            return 20;
        }

        return num;
    }

    /// <summary>
    /// Compares in detail two items by their names
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="a">Source item</param>
    /// <param name="b">Target item</param>
    /// <returns></returns>
    private int CompareItemNames<T>(T a, T b)
    {
        string resSrc;
        string resDest;

        // Resources whose descriptions differ are rejected at -20 before any position or text
        // check.
        if (a is ResourceBase2 && b is ResourceBase2 && (a as ResourceBase2).Description() != (b as ResourceBase2).Description())
        {
            return -20;
        }

        // Position scoring applies only when index arrays were passed to CompareComponents. A
        // result of -999 means it did not apply, so the names are compared instead.
        if (this.sourceIndexes != null || this.targetIndexes != null)
        {
            int point = this.ComparePositions<T>(a, b);
            if (point != -999)
            {
                return point;
            }
        }

        ChangeStateBase elementSource = a as ChangeStateBase;
        ChangeStateBase elementDestination = b as ChangeStateBase;

        // A component that is not a ChangeStateBase contributes an empty name.
        if (elementSource == null)
        {
            resSrc = string.Empty;
        }
        else
        {
            resSrc = elementSource.ItemName();
        }

        string sourceString = resSrc;

        if (elementDestination == null)
        {
            resDest = string.Empty;
        }
        else
        {
            resDest = elementDestination.ItemName();
        }

        string destinationString = resDest;

        // Both names are trimmed so that leading and trailing whitespace does not change the
        // score.
        return this.textComparer.CompareTexts(sourceString.Trim(), destinationString.Trim(), this.compareOptions.SeparatorRegex, this.compareOptions.ComparisonRules, false, 10, true);
    }

    /// <summary>
    /// Check that a binary block has no text in its first styled item
    /// </summary>
    /// <param name="a">Source block</param>
    /// <returns></returns>
    private static bool IsEmptyBlock(ChangeStateBase a)
    {
        BinaryBlockBase blockSource = a as BinaryBlockBase;

        // Only the first styled item is checked. Any non-binary block counts as empty.
        if (blockSource != null && blockSource.Style().Items()[0].ItemName().Length > 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Compares in detail two named components
    /// </summary>
    /// <param name="a">Source component to compare</param>
    /// <param name="b">Target component to compare</param>
    /// <returns></returns>
    private int CompareNamed(NamedComponentBase a, NamedComponentBase b)
    {
        NamedComponentBase srcPage = a;
        // Both the name and the item name must match exactly before the texts are scored. Any
        // mismatch scores -20.
        if (string.Equals(srcPage.GetName(), b.GetName()) && srcPage.ItemName().Equals(b.ItemName()))
        {
            return this.CompareTextsOf((ChangeStateBase)a, (ChangeStateBase)b);
        }

        return -20;
    }

    /// <summary>
    /// Compares two image elements by their binary content
    /// </summary>
    /// <param name="a">Source element</param>
    /// <param name="b">Destination element</param>
    /// <returns></returns>
    private int CompareBinary(ChangeStateBase a, ChangeStateBase b)
    {
        // getting src and dest binary content
        byte[] sourceBytes = a is ImageElement a1 ? a1.Bytes() : new byte[] { };
        // A target that is not an image is compared as zero bytes.
        byte[] destinationBytes = b is ImageElement b1 ? b1.Bytes() : new byte[] { };
        int diffsNumber = 0;

        // Lengths must match, so the loop below compares every byte position.
        if (sourceBytes.Length != destinationBytes.Length)
        {
            return -20;
        }

        for (int i = 0; i < Math.Min(sourceBytes.Length, destinationBytes.Length); ++i)
        {
            if (sourceBytes[i] != destinationBytes[i])
            {
                diffsNumber++;
            }
        }

        // Identical bytes, including two empty arrays, defer to the text comparison.
        if (diffsNumber == 0)
        {
            return this.CompareTextsOf(a, b);
        }

        // Images count as similar when at most a quarter of their bytes differ. For example, with
        // 1000 bytes, 250 differences score -2 and 251 score -20.
        if (sourceBytes.Length * 0.25 >= diffsNumber)
        {
            // these images are quite similar
            return -2;
        }

        return -20;
    }

    private int CompareTextsOf(ChangeStateBase a, ChangeStateBase b)
    {
        // Sources that are lists (ItemListBase or ItemNameBuilder) are scored in list mode. A new
        // TextComparer is built from the current options on every call.
        bool source_is_list = a is ItemListBase || a is ItemNameBuilder;
        TextComparer ss = new TextComparer(compareOptions);
        int result = ss.CompareTexts(a.ItemName().Trim(), b.ItemName().Trim(), compareOptions.SeparatorRegex, compareOptions.ComparisonRules, source_is_list, 12, true);

        return result;
    }

    /// <summary>
    /// Preliminary comparison of two objects that are in the same positions from different compared sets
    /// </summary>
    /// <typeparam name="T">Type of comparer objects</typeparam>
    /// <param name="a">Source object to compare</param>
    /// <param name="b">Destination object to compare</param>
    /// <returns>-999 if cannot comapre positions, computed point otherwise</returns>
    private int ComparePositions<T>(T a, T b)
    {
        // Both sides must be the same list kind. Mixed or non-list types return -999.
        if (a is ItemListBase && b is ItemListBase)
        {
            // evaluate similarity or self position
            int similarityPos = this.textComparer.CompareTexts(((ItemListBase)(object)a).GetTitles(this.sourceIndexes).Trim(),
                ((ItemListBase)(object)b).GetTitles(this.targetIndexes).Trim(), this.compareOptions.SeparatorRegex, this.compareOptions.ComparisonRules, true, 10, true);
            int selfPos = this.textComparer.CompareTexts(((ItemListBase)(object)a).GetNames(this.sourceIndexes).Trim(),
                ((ItemListBase)(object)b).GetNames(this.targetIndexes).Trim(), this.compareOptions.SeparatorRegex, this.compareOptions.ComparisonRules, true, 10, true);

            // The threshold uses integer division. A sensitivity of 75 gives -7, so a self score
            // of -5 returns the similarity score and -8 returns the self score.
            if (selfPos > -(this.compareOptions.SensitivityOfComparison / 10))
            {
                return similarityPos;
            }
            else
            {
                return selfPos;
            }
        }
        else if (a is ItemNameBuilder && b is ItemNameBuilder)
        {
            // evaluate similarity or self position
            int similarityPos = this.textComparer.CompareTexts(((ItemNameBuilder)(object)a).BuildSelectedLabels(this.sourceIndexes),
                ((ItemNameBuilder)(object)b).BuildSelectedLabels(this.targetIndexes), this.compareOptions.SeparatorRegex, this.compareOptions.ComparisonRules, true, 10, true);
            int selfPos = this.textComparer.CompareTexts(((ItemNameBuilder)(object)a).BuildSelectedNames(this.sourceIndexes),
                ((ItemNameBuilder)(object)b).BuildSelectedNames(this.targetIndexes), this.compareOptions.SeparatorRegex, this.compareOptions.ComparisonRules, true, 10, true);

            if (selfPos > -(this.compareOptions.SensitivityOfComparison / 10))
            {
                return similarityPos;
            }
            else
            {
                return selfPos;
            }
        }

        return -999;
    }

    /// <summary>
    /// Source items are matrix rows and target items are matrix columns. Codes 0 to 3 mean pair,
    /// target only, source only and added. Any other code is skipped and no cursor moves.
    /// </summary>
    internal List<SettingsBase2>[] AlignComponents(GridMergeMap currentMatrix, GroupBase sourceList, GroupBase destList, GalnoRas.Comparison.Options.CompareOptions options, bool generateReviewerInChange, IChangeFinder changeInfoFactory)
    {
        // sourceList - rows
        // destList - cols
        this.compareOptions = options;

        byte[,] matrix = currentMatrix.BuildConflictMatrix(); // matrix[rw, col]
        // Both index ranges are limited to the smaller of the two counts.
        List<int> destinationComponents = currentMatrix.GetColumnRange(
            destList.Columns() > sourceList.Columns()
                ? sourceList.Columns() : destList.Columns()); // cols
        List<int> sourceComponents = currentMatrix.GetRowRange(
            sourceList.Rows() > destList.Rows()
                ? destList.Rows() : sourceList.Rows()); // rows

        var t = sourceList.Children();
        var t1 = destList.Children();

        // Entries are always added to both lists together, so the same index refers to aligned
        // items. A null marks a gap on that side.
        List<SettingsBase2>[] increaseSequence = new List<SettingsBase2>[2];
        increaseSequence[0] = new List<SettingsBase2>();  // Source
        increaseSequence[1] = new List<SettingsBase2>();  // Target

        SettingsBase2 srcTemp;
        SettingsBase2 dstTemp;

        int i = 0;
        int j = 0;

        // The traversal is column by column. The cursors i and j consume children in visiting
        // order, so changing the loop order changes which child each cell picks up.
        for (int col = 0; col < matrix.GetLength(1); col++)
        {
            for (int rw = 0; rw < matrix.GetLength(0); rw++)
            {
                if (matrix[rw, col] == 0)
                {
                    AddPair(t, t1, destinationComponents[col], sourceComponents[rw], increaseSequence, ref i, ref j);
                }
                else if (matrix[rw, col] == 1)
                {
                    // missing item for src
                    AddTargetOnly(t1 /* dest items*/, destinationComponents[col], sourceComponents[rw], increaseSequence, ref j, generateReviewerInChange);
                }
                else if (matrix[rw, col] == 2)
                {
                    // missing item for dest
                    AddSourceOnly(t /* source items*/, destinationComponents[col], sourceComponents[rw], increaseSequence, ref i, generateReviewerInChange);
                }
                else if (matrix[rw, col] == 3)
                {
                    // Object was added
                    srcTemp = changeInfoFactory.FindChange(ChangeType.Added);
                    // Each side gets its own FindChange result.
                    dstTemp = changeInfoFactory.FindChange(ChangeType.Added);

                    increaseSequence[0].Add(srcTemp);
                    increaseSequence[1].Add(dstTemp);
                }
            }
        }

        return increaseSequence;
    }

    /// <summary>
    /// Add None to Source and one item to Target
    /// </summary>
    /// <param name="source">Target components</param>
    /// <param name="destinationComponents">Destination value</param>
    /// <param name="sourceComponents">Source object</param>
    /// <param name="result">Result of comparison</param>
    /// <param name="j">Index</param>
    /// <param name="generateReviewerInChange">Generate reviewer in change</param>
    private static void AddTargetOnly(IList<SettingsBase2> source, int destinationComponents, int sourceComponents, IList<List<SettingsBase2>> result, ref int j, bool generateReviewerInChange)
    {
        // When reviewer generation is on, a missing tag becomes empty so the item is kept below.
        if (source[j].Tag() == null && generateReviewerInChange)
        {
            // if we got here thet means we have an review change which didn't record reviewername.
            source[j].SetTag(string.Empty);
        }

        // Items with neither a tag nor Enabled are dropped, but the cursor still advances so later
        // cells stay in step.
        if (source[j].Tag() != null || source[j].Enabled())
        {
            result[0].Add(null); // nothing on left
            source[j].SetSize(destinationComponents, sourceComponents);
            result[1].Add(source[j]);
        }

        j++;
    }

    /// <summary>
    /// Add one item to Source and None to Target
    /// </summary>
    /// <param name="destination">Source components</param>
    /// <param name="destinationComponents">Destination value</param>
    /// <param name="sourceComponents">Source object</param>
    /// <param name="result">Result of comparison</param>
    /// <param name="i">Index</param>
    /// <param name="generateReviewerInChange">Generate reviewer in change</param>
    private static void AddSourceOnly(IList<SettingsBase2> destination, int destinationComponents, int sourceComponents, IList<List<SettingsBase2>> result, ref int i, bool generateReviewerInChange)
    {
        // When reviewer generation is on, a missing tag becomes empty so the item is kept below.
        if (destination[i].Tag() == null && generateReviewerInChange)
        {
            // if we got here thet means we have an review change which didn't record reviewername.
            destination[i].SetTag(string.Empty);
        }

        // Items with neither a tag nor Enabled are dropped, but the cursor still advances.
        if (destination[i].Tag() != null || destination[i].Enabled())
        {
            destination[i].SetSize(destinationComponents, sourceComponents);
            result[0].Add(destination[i]);
            result[1].Add(null); // nothing on right
        }

        i++;
    }

    /// <summary>
    /// Comparing IdentifiedParagraph
    /// </summary>
    /// <param name="source">Source Paragraphs</param>
    /// <param name="destination">Destination Paragraphs</param>
    /// <param name="destinationComponents">Destination index</param>
    /// <param name="sourceComponents">Source index</param>
    /// <param name="i">Current row</param>
    /// <param name="j">Current coliumn</param>
    /// <param name="result">Result of comparison</param>
    private static void AddPair(SettingsBase2[] source, SettingsBase2[] destination, int destinationComponents, int sourceComponents, List<SettingsBase2>[] result, ref int i, ref int j)
    {
        // Only the first branch that holds adds entries. Each branch adds to both lists.
        if (IsMatched(source, destination, i, j))
        {
            source[i].SetSize(destinationComponents, sourceComponents);
            destination[j].SetSize(destinationComponents, sourceComponents);

            result[0].Add(source[i]);
            result[1].Add(destination[j]);
        }
        else if (IsMissingInSource(source, destination, i, j))
        {
            // missing item for src
            result[0].Add(null);                //empty item
            destination[j].SetSize(destinationComponents, sourceComponents);
            result[1].Add(destination[j]);
        }
        else if (IsMissingInTarget(source, destination, i, j))
        {
            // missing item for dest
            source[i].SetSize(destinationComponents, sourceComponents);
            result[0].Add(source[i]);
            result[1].Add(null);                //empty item
        }

        // Both cursors advance even when no branch added anything.
        j++;
        i++;
    }

    private static bool IsMatched(IList<SettingsBase2> source, IList<SettingsBase2> destination, int i, int j)
    {
        // Two tagged items always match.
        if (source[i].Tag() != null && destination[j].Tag() != null)
        {
            // return result as we expect non-empty items in all paragraphs
            return true;
        }

        // When both are disabled and the source is invisible, the result depends only on whether
        // the target is visible. Every other case counts as matched.
        if (!source[i].Enabled() && !destination[j].Enabled() && !source[i].Visible())
        {
            return destination[j].Visible();
        }

        return true;
    }

    private static bool IsMissingInSource(IList<SettingsBase2> source, IList<SettingsBase2> destination, int i, int j)
    {
        if (source[i].Tag() == null && destination[j].Tag() != null)
        {
            return true;
        }

        if (!source[i].Enabled() && !destination[j].Enabled() && !source[i].Visible())
        {
            return destination[j].Visible();
        }

        return true;
    }

    private static bool IsMissingInTarget(IList<SettingsBase2> source, IList<SettingsBase2> destination, int i, int j)
    {
        if (source[i].Tag() != null && destination[j].Tag() == null)
        {
            return true;
        }

        if (!source[i].Enabled() && !destination[j].Enabled() && !source[i].Visible())
        {
            return destination[j].Visible();
        }

        return true;
    }

    /// <summary>
    /// Compare bodies level elements (paragrapahs, tables, images,formula)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="firstComponent">Source elements</param>
    /// <param name="secondComponent">Destination elements</param>
    /// <param name="options">Compare optiosn</param>
    /// <param name="sIndex">Source Index</param>
    /// <param name="dIndex">Target Index</param>
    /// <returns></returns>
    internal List<T>[] CompareComponents<T>(IList<T> firstComponent, IList<T> secondComponent, GalnoRas.Comparison.Options.CompareOptions options, int[] sIndex, int[] dIndex)
        where T : ChangeStateBase
    {
        // These fields are shared with ComparePositions for the whole call and with every other
        // call on this instance.
        this.sourceIndexes = sIndex;
        this.targetIndexes = dIndex;
        this.compareOptions = options;

        SequenceDiffer2<T> lcs = new SequenceDiffer2<T>(this.ComputeSimilarity<T>, AreEqual<T>);

        try
        {
            return lcs.Compute(firstComponent, secondComponent);
        }
        catch (Exception e)
        {
            // Every failure is logged and replaced by ComparisonException5, which does not carry
            // the original exception.
            LoggerHub.LogError("Fatal error in CompareComponents" + e.Message, e);
            throw new ComparisonException5();
        }
    }
}
