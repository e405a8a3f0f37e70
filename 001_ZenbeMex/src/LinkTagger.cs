using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZenbeMex.Saving;

/// <summary>
/// (abstract) Base class containing logic for operations with tagged ranges.
/// </summary>
internal abstract class LinkTagger<T> where T : ReplaceRule
{
    #region Public methods

    /// <summary>
    /// (abstract) Base class constructor.
    /// </summary>
    internal LinkTagger(HtmlSaveOptions options)
    {
        // Ranges are grouped by name; each name can collect several range items, one per tagged
        // node carrying it.
        mOptions = options;
        mRangeList = new LookupTable2<List<T>>();
        mIndex = 0;
    }

    /// <summary>
    /// Sets all ranges identifiers in the node tree. 
    /// </summary>
    internal void TagNodes(ElementNode4 node)
    {
        if (node.GetName2() == StringTable2.Lookup(-2076887082))
        {
            Attribute3 attribute = node.GetAttributes()[StringTable2.Lookup(-2076936368)];
            if (attribute != null)
            {
                // Only the text after the first occurrence of the marker is used as the range
                // name; an attribute without the marker is left untouched.
                int tagIndex = attribute.AlternateName().IndexOf(StringTable2.Lookup(-2076957806), StringComparison.Ordinal);
                if (tagIndex != -1)
                {
                    // Get data of current range.
                    T fieldData = CreateItem(mIndex);
                    // Skips the one-character marker itself, so "x#name" with marker "#" yields
                    // "name".
                    int beginIdx = tagIndex + 1;
                    string currentRangeName = attribute.AlternateName().Substring(beginIdx);
                    // Indexes are handed out in tree order, so every tagged node gets a distinct
                    // item even when names repeat.
                    mIndex++;

                    // If need creates list of ranges.
                    if (!mRangeList.Contains(currentRangeName))
                    {
                        mRangeList.Add(currentRangeName, new List<T>());
                    }

                    // Saves range to the list.
                    mRangeList[currentRangeName].Add(fieldData);

                    // Replaces the attribute with one that holds the range key.
                    node.GetAttributes().Remove(StringTable2.Lookup(-2076936368));
                    // The original attribute is dropped first so the node ends up holding a single
                    // attribute of that name, now carrying the range key.
                    Attribute3 rangeAttribute = new NamedReference(StringTable2.Lookup(-2076936368), fieldData.GetKey());
                    node.GetAttributes().Add(rangeAttribute);
                }
            }
        }

        // Recurses depth-first into element children only; other child kinds are skipped.
        foreach (TreeNode3 childNd in node.GetChildren2())
        {
            if ((object)childNd is ElementNode4 childElement)
            {
                TagNodes(childElement);
            }
        }
    }

    /// <summary>
    /// Calculates range positions for all ranges.
    /// </summary>
    internal void ApplyRanges(string result, int posX, int posY)
    {
        foreach (Match match in Regex.Matches(result, StringTable2.Lookup(-2076272368)))
        {
            // The range name starts right after the matched opening text and runs up to the next
            // closing marker.
            int openCloseTagStart = match.Index + match.Length;
            int openCloseTagLength = (result.IndexOf(StringTable2.Lookup(-2076873935), openCloseTagStart, StringComparison.Ordinal) - openCloseTagStart);
            string rangeName = result.Substring(openCloseTagStart, openCloseTagLength);
            List<T> rangeData = mRangeList[rangeName];
            if (rangeData != null)
            {
                string partResult = result.Substring(0, match.Index);
                // Offsets are counted in bytes of the output encoding, not characters, so
                // multi-byte text before the match shifts the position.
                int startPos = mOptions.Encoding.GetByteCount(partResult);

                // Every item sharing the name receives the same position values.
                foreach (T rt in rangeData)
                {
                    rt.SetPosition(posX);
                    rt.SetLength(posY);
                    rt.SetLimit(startPos);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the tags of all ranges in the result string.
    /// </summary>
    internal string ApplyAll(string result)
    {
        // Each item rewrites the string in turn, so later items see the output of earlier
        // replacements.
        foreach (string key in mRangeList.Keys)
        {
            foreach (T element in mRangeList[key])
            {
                result = element.ReplaceIn(result);
            }
        }

        return result;
    }
    #endregion

    #region Abstract methods
    /// <summary>
    /// Creates the data of a range with the given index.
    /// </summary>
    protected abstract T CreateItem(int index);
    #endregion

    #region Variables

    internal LookupTable2<List<T>> mRangeList;
    private readonly HtmlSaveOptions mOptions;
    private int mIndex;
    #endregion
}
