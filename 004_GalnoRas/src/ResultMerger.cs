/*
 * Merges search hit data gathered from several sources. UnionTerms joins term arrays. The
 * AddCountNodes and CombineDeepNodeMaps overloads merge int-keyed dictionaries of term counts
 * (string to int) and term positions (TermKey to int[]), and pair them into HitDetail objects
 * whose acle holds counts and aclf holds positions. Many overloads change one of their arguments
 * and return it, often whichever is larger, so callers must use the return value and expect their
 * inputs to change. Inner dictionaries and arrays are often moved across by reference, so they can
 * end up shared between results.
 */
using System.Collections.Generic;

internal static class ResultMerger
{
    /// <summary>
    /// Returns the terms of every document without repeats across documents: the first document's
    /// terms in order, then each new term in order of first appearance. For example, {a,b}, {b,c}
    /// and {c,d} give [a,b,c,d].
    /// </summary>
    public static string[] UnionTerms(GalnoRas.Search.Results.FoundDocumentField[] documents)
    {
        int i, j, k;
        // No documents gives an empty array.
        if (documents.Length == 0)
        {
            return new string[0];
        }
        // Calculate size for space allocation
        int size = 0;
        for (j = 0; j < documents.Length; j++)
        {
            bool flag;
            foreach (string term in documents[j].Terms)
            {
                flag = true;
                for (k = j + 1; k < documents.Length; k++)
                {
                    foreach (string s in documents[k].Terms)
                    {
                        if (s == term)
                        {
                            flag = false;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        break;
                    }
                }
                if (flag)
                {
                    size++;
                }
            }
        }
        string[] result = new string[size];
        i = 0;
        // The result starts empty, so the first document's terms are copied without a duplicate
        // check.
        foreach (string term2 in documents[0].Terms)
        {
            result[i] = term2;
            i++;
        }
        for (j = 1; j < documents.Length; j++)
        {
            foreach (string term3 in documents[j].Terms)
            {
                bool found = false;
                // Only the filled prefix [0, i) is searched, since the slots after it are still
                // null.
                for (k = 0; k < i; k++)
                {
                    if (result[k] == term3)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    result[i] = term3;
                    i++;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Merges the dictionary with fewer entries into the one with more and returns that larger one,
    /// changed in place; a tie keeps primary as the base. Shared keys have their counts summed. For
    /// example, primary {x:2} and secondary {x:3, y:1} return secondary as {x:5, y:1}, and primary
    /// is left unchanged.
    /// </summary>
    public static Dictionary<string, int> AddCountNodes(Dictionary<string, int> primaryDictionary, Dictionary<string, int> secondaryDictionary)
    {
        Dictionary<string, int> dictionary, dictionaryToMerge;
        if (primaryDictionary.Count >= secondaryDictionary.Count)
        {
            dictionary = primaryDictionary;
            dictionaryToMerge = secondaryDictionary;
        }
        else
        {
            dictionary = secondaryDictionary;
            dictionaryToMerge = primaryDictionary;
        }
        foreach (KeyValuePair<string, int> pair in dictionaryToMerge)
        {
            int num;
            if (dictionary.TryGetValue(pair.Key, out num))
            {
                dictionary[pair.Key] = num + pair.Value;
                continue;
            }
            // A key found only in the smaller dictionary is copied over with its count.
            dictionary.Add(pair.Key, pair.Value);
        }
        return dictionary;
    }

    /// <summary>
    /// The same larger-absorbs-smaller merge for per-level count dictionaries. Inner dictionaries
    /// that share a key are merged by the count overload above, and inner dictionaries for keys
    /// missing from the base are added by reference.
    /// </summary>
    public static Dictionary<int, Dictionary<string, int>> AddCountNodes(Dictionary<int, Dictionary<string, int>> primaryLevelDictionary, Dictionary<int, Dictionary<string, int>> secondaryLevelDictionary)
    {
        Dictionary<int, Dictionary<string, int>> dictionary, dictionaryToMerge;
        if (primaryLevelDictionary.Count >= secondaryLevelDictionary.Count)
        {
            dictionary = primaryLevelDictionary;
            dictionaryToMerge = secondaryLevelDictionary;
        }
        else
        {
            dictionary = secondaryLevelDictionary;
            dictionaryToMerge = primaryLevelDictionary;
        }
        foreach (KeyValuePair<int, Dictionary<string, int>> pair in dictionaryToMerge)
        {
            Dictionary<string, int> controlDictionary;
            if (dictionary.TryGetValue(pair.Key, out controlDictionary))
            {
                Dictionary<string, int> dictMerged = AddCountNodes(controlDictionary, pair.Value);
                // The store is needed because the inner merge returns whichever inner dictionary
                // was larger, which may be pair.Value rather than controlDictionary.
                dictionary[pair.Key] = dictMerged;
                continue;
            }
            dictionary.Add(pair.Key, pair.Value);
        }
        return dictionary;
    }

    /// <summary>
    /// Merges position maps with the same larger-absorbs-smaller rule. For a shared TermKey the
    /// arrays are concatenated with the base's array first, with no sorting and no removal of
    /// duplicates. For example, [1,4] in the base and [7] in the other give [1,4,7].
    /// </summary>
    public static Dictionary<TermKey, int[]> AddCountNodes(Dictionary<TermKey, int[]> primaryMapDictionary, Dictionary<TermKey, int[]> secondaryMapDictionary)
    {
        Dictionary<TermKey, int[]> dictionary, dictionaryToMerge;
        int i, j;
        if (primaryMapDictionary.Count >= secondaryMapDictionary.Count)
        {
            dictionary = primaryMapDictionary;
            dictionaryToMerge = secondaryMapDictionary;
        }
        else
        {
            dictionary = secondaryMapDictionary;
            dictionaryToMerge = primaryMapDictionary;
        }
        foreach (KeyValuePair<TermKey, int[]> pair in dictionaryToMerge)
        {
            int[] mergeList = pair.Value;
            int[] referenceList;
            if (dictionary.TryGetValue(pair.Key, out referenceList))
            {
                // A new array is allocated, so the original arrays in both dictionaries keep their
                // contents.
                int[] array = new int[referenceList.Length + mergeList.Length];
                for (i = 0; i < referenceList.Length; i++)
                {
                    array[i] = referenceList[i];
                }
                int length = referenceList.Length;
                for (j = 0; j < mergeList.Length; j++)
                {
                    array[length + j] = mergeList[j];
                }
                dictionary[pair.Key] = array;
                continue;
            }
            // A key found only in the smaller map brings its array over by reference.
            dictionary.Add(pair.Key, mergeList);
        }
        return dictionary;
    }

    /// <summary>
    /// Same scheme as the per-level count merge, applied to per-level position maps, with the inner
    /// work done by the TermKey overload.
    /// </summary>
    public static Dictionary<int, Dictionary<TermKey, int[]>> AddCountNodes(Dictionary<int, Dictionary<TermKey, int[]>> primaryLevelMapDictionary, Dictionary<int, Dictionary<TermKey, int[]>> secondaryLevelMapDictionary)
    {
        Dictionary<int, Dictionary<TermKey, int[]>> dictionary, dictionaryToMerge;
        if (primaryLevelMapDictionary.Count >= secondaryLevelMapDictionary.Count)
        {
            dictionary = primaryLevelMapDictionary;
            dictionaryToMerge = secondaryLevelMapDictionary;
        }
        else
        {
            dictionary = secondaryLevelMapDictionary;
            dictionaryToMerge = primaryLevelMapDictionary;
        }
        foreach (KeyValuePair<int, Dictionary<TermKey, int[]>> pair in dictionaryToMerge)
        {
            Dictionary<TermKey, int[]> controlDictionary;
            if (dictionary.TryGetValue(pair.Key, out controlDictionary))
            {
                Dictionary<TermKey, int[]> dictMerged = AddCountNodes(controlDictionary, pair.Value);
                dictionary[pair.Key] = dictMerged;
                continue;
            }
            dictionary.Add(pair.Key, pair.Value);
        }
        return dictionary;
    }

    /// <summary>
    /// Folds the second HitDetail's acle and aclf into the first one and returns the first, changed
    /// in place. When a side is null on the first object it takes the second's dictionary by
    /// reference. When both sides exist they are merged by the matching AddCountNodes overload.
    /// When the second's side is null, the first's side is kept unchanged.
    /// </summary>
    public static HitDetail MergeTermNodes(HitDetail harvestDocumentFieldTerm1, HitDetail harvestDocumentFieldTerm2)
    {
        if (harvestDocumentFieldTerm1.acle == null)
        {
            if (harvestDocumentFieldTerm2.acle != null)
            {
                harvestDocumentFieldTerm1.acle = harvestDocumentFieldTerm2.acle;
            }
        }
        else if (harvestDocumentFieldTerm2.acle != null)
        {
            harvestDocumentFieldTerm1.acle = AddCountNodes(harvestDocumentFieldTerm1.acle, harvestDocumentFieldTerm2.acle);
        }
        if (harvestDocumentFieldTerm1.aclf == null)
        {
            if (harvestDocumentFieldTerm2.aclf != null)
            {
                harvestDocumentFieldTerm1.aclf = harvestDocumentFieldTerm2.aclf;
            }
        }
        else if (harvestDocumentFieldTerm2.aclf != null)
        {
            harvestDocumentFieldTerm1.aclf = AddCountNodes(harvestDocumentFieldTerm1.aclf, harvestDocumentFieldTerm2.aclf);
        }
        return harvestDocumentFieldTerm1;
    }

    /// <summary>
    /// Larger-absorbs-smaller merge of per-level HitDetail dictionaries. For a shared key,
    /// MergeTermNodes changes the HitDetail already in the base dictionary, so the store below puts
    /// back the same object.
    /// </summary>
    public static Dictionary<int, HitDetail> AddCountNodes(Dictionary<int, HitDetail> primaryLevelTermList, Dictionary<int, HitDetail> secondaryLevelTermList)
    {
        Dictionary<int, HitDetail> dictionary, dictionaryToMerge;
        if (primaryLevelTermList.Count >= secondaryLevelTermList.Count)
        {
            dictionary = primaryLevelTermList;
            dictionaryToMerge = secondaryLevelTermList;
        }
        else
        {
            dictionary = secondaryLevelTermList;
            dictionaryToMerge = primaryLevelTermList;
        }
        foreach (KeyValuePair<int, HitDetail> pair in dictionaryToMerge)
        {
            HitDetail harvestDocumentFieldTerm;
            if (dictionary.TryGetValue(pair.Key, out harvestDocumentFieldTerm))
            {
                HitDetail mergedTerm = MergeTermNodes(harvestDocumentFieldTerm, pair.Value);
                dictionary[pair.Key] = mergedTerm;
                continue;
            }
            dictionary.Add(pair.Key, pair.Value);
        }
        return dictionary;
    }

    /// <summary>
    /// Builds a new per-level HitDetail dictionary from a count dictionary and a position
    /// dictionary, covering the keys of both. For example, counts at levels {1,2} and positions at
    /// {2,3} give level 2 with both sides, level 3 with null counts, and level 1 with null
    /// positions.
    /// </summary>
    public static Dictionary<int, HitDetail> AddCountNodes(Dictionary<int, Dictionary<string, int>> primaryLevelTermList, Dictionary<int, Dictionary<TermKey, int[]>> secondaryLevelTermList)
    {
        Dictionary<int, HitDetail> dictionary = new Dictionary<int, HitDetail>();
        foreach (KeyValuePair<int, Dictionary<TermKey, int[]>> pair in secondaryLevelTermList)
        {
            int key = pair.Key;
            Dictionary<string, int> value;
            // On a miss, TryGetValue leaves value null, so levels present only in the position
            // side get a HitDetail with null counts.
            primaryLevelTermList.TryGetValue(key, out value);
            HitDetail value2 = new HitDetail(value, pair.Value);
            dictionary.Add(key, value2);
        }
        foreach (KeyValuePair<int, Dictionary<string, int>> pair2 in primaryLevelTermList)
        {
            int key2 = pair2.Key;
            // Levels already created in the first loop are skipped, so Add never meets a duplicate
            // key.
            if (!secondaryLevelTermList.ContainsKey(key2))
            {
                HitDetail value3 = new HitDetail(pair2.Value, null);
                dictionary.Add(key2, value3);
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Folds per-level counts into an existing HitDetail dictionary and returns that same
    /// dictionary, changed in place. Matching HitDetails gain counts: taken by reference if their
    /// acle is null, merged otherwise. Unmatched levels get a new HitDetail with null positions.
    /// </summary>
    public static Dictionary<int, HitDetail> AddCountNodes(Dictionary<int, Dictionary<string, int>> primaryLevelTermList, Dictionary<int, HitDetail> secondaryLevelTermList)
    {
        int key;
        foreach (KeyValuePair<int, Dictionary<string, int>> pair in primaryLevelTermList)
        {
            KeyValuePair<int, Dictionary<string, int>> keyValuePair = pair;
            key = keyValuePair.Key;
            HitDetail value;
            if (secondaryLevelTermList.TryGetValue(key, out value))
            {
                if (value.acle == null)
                {
                    value.acle = keyValuePair.Value;
                    continue;
                }
                // The merge result is stored back because the count overload may return the
                // incoming dictionary instead of the existing acle.
                value.acle = AddCountNodes(value.acle, keyValuePair.Value);
                continue;
            }
            HitDetail value2 = new HitDetail(keyValuePair.Value, null);
            secondaryLevelTermList.Add(key, value2);
        }
        return secondaryLevelTermList;
    }

    /// <summary>
    /// The position counterpart of the previous overload: it fills or merges aclf, and adds a
    /// HitDetail with null counts for unmatched levels.
    /// </summary>
    public static Dictionary<int, HitDetail> AddCountNodes(Dictionary<int, Dictionary<TermKey, int[]>> primaryLevelTermList, Dictionary<int, HitDetail> secondaryLevelTermList)
    {
        int key;
        foreach (KeyValuePair<int, Dictionary<TermKey, int[]>> pair in primaryLevelTermList)
        {
            KeyValuePair<int, Dictionary<TermKey, int[]>> keyValuePair = pair;
            key = keyValuePair.Key;
            HitDetail value;
            if (secondaryLevelTermList.TryGetValue(key, out value))
            {
                if (value.aclf == null)
                {
                    value.aclf = keyValuePair.Value;
                    continue;
                }
                value.aclf = AddCountNodes(value.aclf, keyValuePair.Value);
                continue;
            }
            HitDetail value2 = new HitDetail(null, keyValuePair.Value);
            secondaryLevelTermList.Add(key, value2);
        }
        return secondaryLevelTermList;
    }

    /// <summary>
    /// Wraps each level's counts in a new HitDetail with null positions, in a new outer dictionary.
    /// </summary>
    public static Dictionary<int, HitDetail> ToCountNodeMap(Dictionary<int, Dictionary<string, int>> levelInfoTermList)
    {
        Dictionary<int, HitDetail> dictionary = new Dictionary<int, HitDetail>();
        foreach (KeyValuePair<int, Dictionary<string, int>> pair in levelInfoTermList)
        {
            HitDetail value = new HitDetail(pair.Value, null);
            dictionary.Add(pair.Key, value);
        }
        return dictionary;
    }

    /// <summary>
    /// Wraps each level's position map in a new HitDetail with null counts.
    /// </summary>
    public static Dictionary<int, HitDetail> ToCountNodeMap(Dictionary<int, Dictionary<TermKey, int[]>> levelInfoTermList)
    {
        Dictionary<int, HitDetail> dictionary = new Dictionary<int, HitDetail>();
        foreach (KeyValuePair<int, Dictionary<TermKey, int[]>> pair in levelInfoTermList)
        {
            HitDetail value = new HitDetail(null, pair.Value);
            dictionary.Add(pair.Key, value);
        }
        return dictionary;
    }

    /// <summary>
    /// Two-level merge that keeps only the outer keys present on both sides; an outer key found on
    /// just one side is dropped. Each kept key gets a new inner HitDetail dictionary from the
    /// count-and-position overload. CombineDeepNodeMaps is the version that keeps every key.
    /// </summary>
    public static Dictionary<int, Dictionary<int, HitDetail>> AddCountNodes(Dictionary<int, Dictionary<int, Dictionary<string, int>>> firstLevelTermList, Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> secondLevelTermList)
    {
        Dictionary<int, Dictionary<int, HitDetail>> dictionary = new Dictionary<int, Dictionary<int, HitDetail>>();
        foreach (KeyValuePair<int, Dictionary<int, Dictionary<TermKey, int[]>>> pair in secondLevelTermList)
        {
            KeyValuePair<int, Dictionary<int, Dictionary<TermKey, int[]>>> keyValuePair = pair;
            int key = keyValuePair.Key;
            Dictionary<int, Dictionary<string, int>> value;
            if (!firstLevelTermList.TryGetValue(key, out value))
            {
                continue;
            }
            Dictionary<int, HitDetail> value2 = AddCountNodes(value, keyValuePair.Value);
            dictionary.Add(key, value2);
        }
        return dictionary;
    }

    /// <summary>
    /// Keeps only the outer keys present on both sides. The inner overload changes the HitDetail
    /// dictionaries inside secondLevelTermList, and the new outer dictionary holds those same inner
    /// objects.
    /// </summary>
    public static Dictionary<int, Dictionary<int, HitDetail>> AddCountNodes(Dictionary<int, Dictionary<int, Dictionary<string, int>>> firstLevelTermList, Dictionary<int, Dictionary<int, HitDetail>> secondLevelTermList)
    {
        Dictionary<int, Dictionary<int, HitDetail>> dictionary = new Dictionary<int, Dictionary<int, HitDetail>>();
        foreach (KeyValuePair<int, Dictionary<int, HitDetail>> pair in secondLevelTermList)
        {
            KeyValuePair<int, Dictionary<int, HitDetail>> keyValuePair = pair;
            int key = keyValuePair.Key;
            Dictionary<int, Dictionary<string, int>> value;
            if (!firstLevelTermList.TryGetValue(key, out value))
            {
                continue;
            }
            Dictionary<int, HitDetail> value2 = AddCountNodes(value, keyValuePair.Value);
            dictionary.Add(key, value2);
        }
        return dictionary;
    }

    /// <summary>
    /// Same intersection scheme as the previous overload, folding position maps into the HitDetail
    /// dictionaries of secondLevelTermList.
    /// </summary>
    public static Dictionary<int, Dictionary<int, HitDetail>> AddCountNodes(Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> firstLevelTermList, Dictionary<int, Dictionary<int, HitDetail>> secondLevelTermList)
    {
        Dictionary<int, Dictionary<int, HitDetail>> dictionary = new Dictionary<int, Dictionary<int, HitDetail>>();
        foreach (KeyValuePair<int, Dictionary<int, HitDetail>> pair in secondLevelTermList)
        {
            KeyValuePair<int, Dictionary<int, HitDetail>> keyValuePair = pair;
            int key = keyValuePair.Key;
            Dictionary<int, Dictionary<TermKey, int[]>> value;
            if (!firstLevelTermList.TryGetValue(key, out value))
            {
                continue;
            }
            Dictionary<int, HitDetail> value2 = AddCountNodes(value, keyValuePair.Value);
            dictionary.Add(key, value2);
        }
        return dictionary;
    }

    /// <summary>
    /// Union counterpart of the intersecting two-level merge; it returns a new outer dictionary. An
    /// outer key only on the position side becomes position-only HitDetails, a key on both sides is
    /// merged per level, and a key only on the count side becomes count-only HitDetails.
    /// </summary>
    public static Dictionary<int, Dictionary<int, HitDetail>> CombineDeepNodeMaps(Dictionary<int, Dictionary<int, Dictionary<string, int>>> firstLevelTermList, Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> secondLevelTermList)
    {
        Dictionary<int, Dictionary<int, HitDetail>> dictionary = new Dictionary<int, Dictionary<int, HitDetail>>();
        int key;
        foreach (KeyValuePair<int, Dictionary<int, Dictionary<TermKey, int[]>>> pair in secondLevelTermList)
        {
            KeyValuePair<int, Dictionary<int, Dictionary<TermKey, int[]>>> keyValuePair = pair;
            key = keyValuePair.Key;
            Dictionary<int, Dictionary<string, int>> value;
            if (!firstLevelTermList.TryGetValue(key, out value))
            {
                Dictionary<int, HitDetail> value2 = ToCountNodeMap(keyValuePair.Value);
                dictionary.Add(key, value2);
                continue;
            }
            Dictionary<int, HitDetail> value3 = AddCountNodes(value, keyValuePair.Value);
            dictionary.Add(key, value3);
        }
        foreach (KeyValuePair<int, Dictionary<int, Dictionary<string, int>>> pair2 in firstLevelTermList)
        {
            int key2 = pair2.Key;
            // Keys handled in the first loop are skipped here, so Add is never called twice for
            // one key.
            if (!secondLevelTermList.ContainsKey(key2))
            {
                Dictionary<int, HitDetail> value4 = ToCountNodeMap(pair2.Value);
                dictionary.Add(key2, value4);
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Folds two-level counts into secondLevelTermList and returns it, changed in place. Matching
    /// outer keys are merged per level, and missing ones are added as count-only HitDetail
    /// dictionaries.
    /// </summary>
    public static Dictionary<int, Dictionary<int, HitDetail>> CombineDeepNodeMaps(Dictionary<int, Dictionary<int, Dictionary<string, int>>> firstLevelTermList, Dictionary<int, Dictionary<int, HitDetail>> secondLevelTermList)
    {
        int key;
        foreach (KeyValuePair<int, Dictionary<int, Dictionary<string, int>>> pair in firstLevelTermList)
        {
            KeyValuePair<int, Dictionary<int, Dictionary<string, int>>> keyValuePair = pair;
            key = keyValuePair.Key;
            Dictionary<int, HitDetail> value;
            if (secondLevelTermList.TryGetValue(key, out value))
            {
                Dictionary<int, HitDetail> dictMerged = AddCountNodes(keyValuePair.Value, value);
                if (dictMerged != value)
                {
                    secondLevelTermList[key] = dictMerged;
                }
                continue;
            }
            // An outer key absent from the HitDetail side is added as a new count-only map.
            Dictionary<int, HitDetail> value2 = ToCountNodeMap(keyValuePair.Value);
            secondLevelTermList.Add(key, value2);
        }
        return secondLevelTermList;
    }

    /// <summary>
    /// The position counterpart: it folds two-level position maps into secondLevelTermList in place
    /// and adds position-only HitDetail maps for new outer keys.
    /// </summary>
    public static Dictionary<int, Dictionary<int, HitDetail>> CombineDeepNodeMaps(Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> firstLevelTermList, Dictionary<int, Dictionary<int, HitDetail>> secondLevelTermList)
    {
        int key;
        foreach (KeyValuePair<int, Dictionary<int, Dictionary<TermKey, int[]>>> pair in firstLevelTermList)
        {
            KeyValuePair<int, Dictionary<int, Dictionary<TermKey, int[]>>> keyValuePair = pair;
            key = keyValuePair.Key;
            Dictionary<int, HitDetail> value;
            if (secondLevelTermList.TryGetValue(key, out value))
            {
                Dictionary<int, HitDetail> dictMerged = AddCountNodes(keyValuePair.Value, value);
                if (dictMerged != value)
                {
                    secondLevelTermList[key] = dictMerged;
                }
                continue;
            }
            Dictionary<int, HitDetail> value2 = ToCountNodeMap(keyValuePair.Value);
            secondLevelTermList.Add(key, value2);
        }
        return secondLevelTermList;
    }
}
