/*
 * Collects, for each document, field and word, the positions where that word occurs, and turns
 * these collections into phrase, proximity, exclusion and final search results. Words arrive
 * through TryMatchTextSpans, which trims each batch to a budget taken from startIndex, maxCount
 * and the running word counts. The join methods pair this set's words with another heavy set or
 * with a PhraseMatches set in the same document and field. They return PhraseMatches whose terms
 * have a wildcard slot for each word in between. JoinSequential, JoinSequentialRange and Join
 * release both inputs after combining them, so neither input may be used afterwards. SearchChunk
 * turns the remaining entries into FoundDocument objects, and Compact keeps only a count for each
 * word.
 */
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds word occurrences grouped by document, field and word.
/// </summary>
internal sealed class HeavyMatchSet : SearchOperation
{
    /// <summary>
    /// Three-level map from document key to field key to word to the array of that word's positions
    /// in the field. The joins treat positions as word offsets: the word right after position p is
    /// taken to be at p + 1.
    /// </summary>
    private Dictionary<int, Dictionary<int, Dictionary<string, int[]>>> _dict;

    /// <summary>
    /// A null dict starts an empty set. A non-null dict is stored by reference, not copied, and
    /// Join relies on this to hand its pruned map to a new instance.
    /// </summary>
    public HeavyMatchSet(SearchQuery query,
        int startIndex, int maxCount, DebugFlags context,
        Dictionary<int, Dictionary<int, Dictionary<string, int[]>>> dict)
        : base(query, startIndex, maxCount, context)
    {
        if (dict == null)
            _dict = new Dictionary<int, Dictionary<int, Dictionary<string, int[]>>>();
        else
            _dict = dict;
    }

    public override string Describe
    {
        get { return "Heavy"; }
    }

    public override bool IsEmpty
    {
        get { return true; }
    }

    /// <summary>
    /// Returns the live map, so changes the caller makes show up in this set. After Release the map
    /// is no longer reachable through this object.
    /// </summary>
    public Dictionary<int, Dictionary<int, Dictionary<string, int[]>>> GetMatches()
    {
        return _dict;
    }

    /// <summary>
    /// After Release the field is null, so any later call that reads _dict, such as IsMatchAt or a
    /// join, throws NullReferenceException. The dictionary itself survives if another instance
    /// still holds it, as in Join.
    /// </summary>
    public override void Release()
    {
        base.Release();
        _dict = null;
    }

    /// <summary>
    /// Builds a map of the same shape in which each position array is replaced by its length, and
    /// wraps it in a LightHitSet with the same query, budgets and context. For example, a word
    /// found at positions 3, 8 and 15 becomes the count 3. This set is left unchanged and can still
    /// be used.
    /// </summary>
    public LightHitSet Compact()
    {
        var dict = new Dictionary<int, Dictionary<int, Dictionary<string, int>>>();
        foreach (var doc in _dict)
        {
            var doc_ = doc.Key;
            var fdict = new Dictionary<int, Dictionary<string, int>>();
            dict.Add(doc_, fdict);
            foreach (var fld in doc.Value)
            {
                var fld_ = fld.Key;
                var wdict = new Dictionary<string, int>();
                fdict.Add(fld_, wdict);
                foreach (var word in fld.Value)
                {
                    var word_ = word.Key;
                    var arrayOfOccur = word.Value;
                    wdict.Add(word_, arrayOfOccur.Length);
                }
            }
        }
        return new LightHitSet(query, startIndex, maxCount, context, dict);
    }

    // Add words to index
    public override bool TryMatchTextSpans(SearchLog log, int doc, int fld, string str, int[] arrayOpOccur)
    {
        // The number of positions that may still be kept is the smaller of two budgets: the room
        // left before context.WordCount reaches startIndex, and the room left before matchCount
        // reaches maxCount. For example, startIndex 100 with WordCount 95 gives 5, and maxCount 50
        // with matchCount 48 gives 2, so st is 2.
        int sw = startIndex - context.WordCount;
        int wc = maxCount - matchCount;
        int st = sw < wc ? sw : wc;
        int[] newArrayOfOccur;
        bool isCompleted;
        // Only the first st positions of an oversized batch are kept, in their original order;
        // with st of 2 and four incoming positions, the last two are dropped. A negative st makes
        // this branch run for any batch, and the array allocation then throws OverflowException.
        if (arrayOpOccur.Length > st)
        {
            newArrayOfOccur = new int[st];
            for (int i = 0; i < newArrayOfOccur.Length; i++)
            {
                newArrayOfOccur[i] = arrayOpOccur[i];
            }
            // Truncation marks the whole operation as optional and logs the query whose results
            // were cut. The false return tells the caller that this batch did not fit entirely.
            isOptional = true;
            log.LogSomeResultsDiscarded(query.ToString());
            isCompleted = false;
        }
        else
        {
            // A batch that fits is stored by reference, so the caller's array becomes part of this
            // set.
            newArrayOfOccur = arrayOpOccur;
            isCompleted = true;
        }

        // Missing document and field levels are created on demand, so word batches can arrive for
        // any document in any order.
        Dictionary<int, Dictionary<string, int[]>> wcta;
        if (!_dict.TryGetValue(doc, out wcta))
        {
            wcta = new Dictionary<int, Dictionary<string, int[]>>();
            _dict.Add(doc, wcta);
        }
        Dictionary<string, int[]> cta;
        if (!wcta.TryGetValue(fld, out cta))
        {
            cta = new Dictionary<string, int[]>();
            wcta.Add(fld, cta);
        }
        int[] ca;
        // A repeated word in the same document and field gets a new array: the earlier positions
        // followed by the new ones. Nothing is sorted or deduplicated, so a join loop that meets
        // the same position twice records it twice.
        if (cta.TryGetValue(str, out ca))
        {
            int ca_len = ca.Length;
            int[] ca2 = new int[ca_len + newArrayOfOccur.Length];
            for (int i = 0; i < ca.Length; i++)
            {
                ca2[i] = ca[i];
            }
            for (int i = 0; i < newArrayOfOccur.Length; i++)
            {
                ca2[ca_len + i] = newArrayOfOccur[i];
            }
            cta[str] = ca2;
        }
        else
        {
            cta.Add(str, newArrayOfOccur);
        }

        // Both counters grow by the number of positions actually kept, which shrinks the budgets
        // for the next call.
        context.WordCount += newArrayOfOccur.Length;
        matchCount += newArrayOfOccur.Length;
        return isCompleted;
    }

    /// <summary>
    /// Calls JoinWithProximity on the other operation and passes this set, so the concrete type of
    /// operation picks the pairing code. When operation is also a HeavyMatchSet, this set supplies
    /// the first word of each pair. The optional state is merged first and both inputs are released
    /// last, so callers must use only the returned operation.
    /// </summary>
    public override SearchOperation JoinSequential(SearchQuery query, int distance, SearchOperation operation)
    {
        SearchOperation result = operation.JoinWithProximity(query, distance, this);
        result.MergeOptional(this, operation);
        Release();
        operation.Release();
        return result;
    }

    /// <summary>
    /// Uses the same dispatch, merge and release order as JoinSequential, but the pairing accepts
    /// any gap from minDistance to maxDistance inclusive.
    /// </summary>
    public override SearchOperation JoinSequentialRange(SearchQuery query, int minDistance, int maxDistance, SearchOperation operation)
    {
        SearchOperation result = operation.JoinWithProximityRange(query, minDistance, maxDistance, this);
        result.MergeOptional(this, operation);
        Release();
        operation.Release();
        return result;
    }

    // Proximity search
    public override SearchOperation JoinWithProximity(SearchQuery query, int distance, HeavyMatchSet other)
    {
        // The result takes this set's startIndex, maxCount and context.
        PhraseMatches match = new PhraseMatches(query, startIndex, maxCount, context, null);
        // d1 comes from other and supplies the first word of each pair; d2 comes from this set and
        // supplies the second word. Only documents and fields found in both maps can produce a
        // match.
        Dictionary<int, Dictionary<int, Dictionary<string, int[]>>> d1 = other._dict;
        Dictionary<int, Dictionary<int, Dictionary<string, int[]>>> d2 = this._dict;
        foreach (var p1 in d1)
        {
            Dictionary<int, Dictionary<string, int[]>> fat2;
            if (d2.TryGetValue(p1.Key, out fat2))
            {
                foreach (var p2 in p1.Value)
                {
                    int fld1 = p2.Key;
                    Dictionary<string, int[]> wa2;
                    if (fat2.TryGetValue(fld1, out wa2))
                    {
                        Dictionary<string, int[]> wa1 = p2.Value;
                        foreach (var p3 in wa1)
                        {
                            string w1 = p3.Key;
                            int[] ar1 = p3.Value;
                            // Every first-set word in this field is paired with every second-set
                            // word. The cost therefore grows with the product of the word counts
                            // and of their position counts.
                            foreach (var p4 in wa2)
                            {
                                string w2 = p4.Key;
                                int[] ar2 = p4.Value;

                                List<int> list = new List<int>();
                                for (int i = 0; i < ar1.Length; i++)
                                {
                                    int occ = ar1[i];
                                    // distance is the number of words between the two, so the
                                    // second word must sit exactly at occ + 1 + distance. For
                                    // example, a first word at 4 with distance 2 needs the second
                                    // word at 7, and 4 is recorded.
                                    int occ_d = occ + 1 + distance;
                                    for (int j = 0; j < ar2.Length; j++)
                                    {
                                        if (occ_d == ar2[j])
                                        {
                                            // Only the first word's position is stored, so each
                                            // match is identified by the position where its phrase
                                            // starts.
                                            list.Add(occ);
                                        }
                                    }
                                }
                                int listCount = list.Count;
                                if (listCount > 0)
                                {
                                    // The phrase term is the first word, then distance wildcard
                                    // slots, then the second word; for distance 2 that is four
                                    // entries: w1, wildcard, wildcard, w2.
                                    string[] phase = new string[distance + 2];
                                    phase[0] = w1;
                                    for (int i = 0; i < distance; i++)
                                    {
                                        phase[i + 1] = WildcardQuery.Wildcard;
                                    }
                                    phase[distance + 1] = w2;

                                    TermKey p = new TermKey(phase);
                                    // The document and field keys come from the first set's map.
                                    // They equal the second set's keys because both lookups
                                    // succeeded.
                                    match.TryMatchPositions(p1.Key, p2.Key, p, list.ToArray());
                                }
                            }
                        }
                    }
                }
            }
        }
        return match;
    }

    // Proximity search within a range of distances
    public override SearchOperation JoinWithProximityRange(SearchQuery query, int minDistance, int maxDistance, HeavyMatchSet other)
    {
        // Groups start positions by gap, meaning the number of words between the pair. The map is
        // created once and reused for every word pair.
        Dictionary<int, List<int>> new_list = new Dictionary<int, List<int>>();
        PhraseMatches newMatch = new PhraseMatches(query, startIndex, maxCount, context, null);

        Dictionary<int, Dictionary<int, Dictionary<string, int[]>>> d1 = other._dict;
        Dictionary<int, Dictionary<int, Dictionary<string, int[]>>> d2 = this._dict;
        foreach (var p1 in d1)
        {
            Dictionary<int, Dictionary<string, int[]>> fat2;
            if (d2.TryGetValue(p1.Key, out fat2))
            {
                foreach (var p2 in p1.Value)
                {
                    int fld1 = p2.Key;
                    Dictionary<string, int[]> wa2;
                    if (fat2.TryGetValue(fld1, out wa2))
                    {
                        Dictionary<string, int[]> wa1 = p2.Value;
                        foreach (var p3 in wa1)
                        {
                            int[] occ1_sorted = p3.Value;
                            foreach (var p4 in wa2)
                            {
                                int[] occ2_list = p4.Value;

                                // Check start positions of both words
                                for (int i = 0; i < occ1_sorted.Length; i++)
                                {
                                    int occ1 = occ1_sorted[i];
                                    int posn_diff = occ1 + 1;
                                    for (int j = 0; j < occ2_list.Length; j++)
                                    {
                                        // The gap is occ2 - (occ1 + 1). For example, a first word
                                        // at 10 and a second at 14 give a gap of 3. That gap is
                                        // kept when minDistance <= 3 <= maxDistance, and 10 goes
                                        // into the list for gap 3.
                                        int occ2 = occ2_list[j] - posn_diff;
                                        if (minDistance <= occ2 && maxDistance >= occ2)
                                        {
                                            List<int> list;
                                            if (!new_list.TryGetValue(occ2, out list))
                                            {
                                                list = new List<int>();
                                                new_list.Add(occ2, list);
                                            }
                                            list.Add(occ1);
                                        }
                                    }
                                }

                                // One phrase term is emitted for each distinct gap, with that many
                                // wildcard slots. A single word pair can therefore produce several
                                // entries, such as w1 * w2 and w1 * * * w2.
                                if (new_list.Count > 0)
                                {
                                    foreach (var p in new_list)
                                    {
                                        int position_ = p.Key;
                                        List<int> list = p.Value;
                                        string[] phase = new string[position_ + 2];
                                        phase[0] = p3.Key;
                                        for (int i = 0; i < position_; i++)
                                        {
                                            phase[i + 1] = WildcardQuery.Wildcard;
                                        }
                                        phase[position_ + 1] = p4.Key;

                                        TermKey phrase = new TermKey(phase);
                                        newMatch.TryMatchPositions(
                                            p1.Key, p2.Key, phrase, list.ToArray());
                                    }
                                    // Clearing is required because new_list lives outside the
                                    // word-pair loops; without it, positions from one pair would
                                    // be emitted again under the next pair's words.
                                    new_list.Clear();
                                }
                            }
                        }
                    }
                }
            }
        }
        return newMatch;
    }

    // Phrase search
    public override SearchOperation JoinWithSpan(SearchQuery query, int distance, PhraseMatches phrases)
    {
        PhraseMatches newMatch = new PhraseMatches(query, startIndex, maxCount, context, null);

        // Each existing phrase entry maps document, field and phrase term to the phrase's start
        // positions. This set supplies the word that must follow the phrase.
        Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> d1 = phrases.GetEntries();
        Dictionary<int, Dictionary<int, Dictionary<string, int[]>>> d2 = this._dict;
        foreach (var p1 in d1)
        {
            Dictionary<int, Dictionary<string, int[]>> fat2;
            if (d2.TryGetValue(p1.Key, out fat2))
            {
                foreach (var p2 in p1.Value)
                {
                    int fld1 = p2.Key;
                    Dictionary<string, int[]> wa2;
                    if (fat2.TryGetValue(fld1, out wa2))
                    {
                        foreach (var p3 in p2.Value)
                        {
                            string[] phr = p3.Key.Words;
                            // length counts every entry of the phrase term, wildcard slots
                            // included, so the word right after the phrase sits at occ1 + length.
                            var length = phr.Length;
                            int[] occ1_list = p3.Value;
                            foreach (var p4 in wa2)
                            {
                                int[] occ2_list = p4.Value;

                                List<int> list = new List<int>();
                                for (int i = 0; i < occ1_list.Length; i++)
                                {
                                    int occ1 = occ1_list[i];
                                    // For example, a three-entry phrase starting at 5 with
                                    // distance 1 needs the word at 9. The phrase start 5 is
                                    // recorded, so the new match keeps the old phrase's start
                                    // position.
                                    int occ_d = occ1 + length + distance;
                                    for (int j = 0; j < occ2_list.Length; j++)
                                    {
                                        if (occ_d == occ2_list[j])
                                        {
                                            list.Add(occ1);
                                        }
                                    }
                                }

                                if (list.Count > 0)
                                {
                                    // The new term copies the phrase, appends distance wildcard
                                    // slots, then the word; in the example above it has five
                                    // entries.
                                    var phase = new string[length + distance + 1];
                                    for (int i = 0; i < phr.Length; i++)
                                    {
                                        phase[i] = phr[i];
                                    }
                                    for (int i = 0; i < distance; i++)
                                    {
                                        phase[length + i] = WildcardQuery.Wildcard;
                                    }
                                    phase[length + distance] = p4.Key;

                                    TermKey phrase = new TermKey(phase);
                                    newMatch.TryMatchPositions(
                                        p1.Key, p2.Key, phrase, list.ToArray());
                                }
                            }
                        }
                    }
                }
            }
        }
        return newMatch;
    }

    // Phrase search within a range of distances
    public override SearchOperation JoinWithSpanRange(SearchQuery query, int minDistance, int maxDistance, PhraseMatches phrases)
    {
        // Uses the same gap grouping as JoinWithProximityRange, but measures gaps from the end of
        // an existing phrase instead of from a single word.
        Dictionary<int, List<int>> new_list = new Dictionary<int, List<int>>();
        PhraseMatches newMatch = new PhraseMatches(query, startIndex, maxCount, context, null);

        Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> d1 = phrases.GetEntries();
        Dictionary<int, Dictionary<int, Dictionary<string, int[]>>> d2 = this._dict;
        foreach (var p1 in d1)
        {
            Dictionary<int, Dictionary<string, int[]>> fat2;
            if (d2.TryGetValue(p1.Key, out fat2))
            {
                foreach (var p2 in p1.Value)
                {
                    int fld1 = p2.Key;
                    Dictionary<string, int[]> wa2;
                    if (fat2.TryGetValue(fld1, out wa2))
                    {
                        foreach (var p3 in p2.Value)
                        {
                            string[] phr = p3.Key.Words;
                            var length = phr.Length;
                            int[] occ1_list = p3.Value;
                            foreach (var p4 in wa2)
                            {
                                int[] occ2_list = p4.Value;

                                // Check start positions of both words
                                for (int i = 0; i < occ1_list.Length; i++)
                                {
                                    int occ1 = occ1_list[i];
                                    var occ1_d = occ1 + length;
                                    for (int j = 0; j < occ2_list.Length; j++)
                                    {
                                        // The gap is the word's position minus the position just
                                        // after the phrase. A three-entry phrase at 5 and a word
                                        // at 11 give 11 - 8 = 3.
                                        var occ2 = occ2_list[j] - occ1_d;
                                        if (minDistance <= occ2 && occ2 <= maxDistance)
                                        {
                                            List<int> list;
                                            if (!new_list.TryGetValue(occ2, out list))
                                            {
                                                list = new List<int>();
                                                new_list.Add(occ2, list);
                                            }
                                            list.Add(occ1);
                                        }
                                    }
                                }

                                if (new_list.Count > 0)
                                {
                                    foreach (var p in new_list)
                                    {
                                        int position_ = p.Key;
                                        List<int> list = p.Value;
                                        // Holds length + gap + 1 entries: the copied phrase, gap
                                        // wildcard slots and the word, so the phrase from the
                                        // example grows to seven entries.
                                        var phase = new string[length + position_ + 1];
                                        for (int i = 0; i < phr.Length; i++)
                                        {
                                            phase[i] = phr[i];
                                        }
                                        for (int i = 0; i < position_; i++)
                                        {
                                            phase[length + i] = WildcardQuery.Wildcard;
                                        }
                                        phase[length + position_] = p4.Key;

                                        TermKey phrase = new TermKey(phase);
                                        newMatch.TryMatchPositions(
                                            p1.Key, p2.Key, phrase, list.ToArray());
                                    }
                                    new_list.Clear();
                                }
                            }
                        }
                    }
                }
            }
        }
        return newMatch;
    }

    // Boolean join
    public override SearchOperation Join(SearchQuery query, SearchOperation operation)
    {
        // Removes every document key yielded by operation.GetPositions from this set's map, so the
        // result keeps only documents that the other operation did not match. The map is changed
        // in place, before the new object exists.
        IEnumerator<int> enumer = operation.GetPositions();
        while (enumer.MoveNext())
            _dict.Remove(enumer.Current);
        // The new set shares the pruned map. Release afterwards only nulls this instance's field,
        // so this order keeps the data reachable through newMatch.
        var newMatch = new HeavyMatchSet(query, startIndex, maxCount, context, _dict);
        newMatch.MergeOptional(this, operation);
        Release();
        operation.Release();
        return newMatch;
    }

    /// <summary>
    /// True exactly when the document key is present in the map.
    /// </summary>
    public override bool IsMatchAt(int doc)
    {
        return _dict.ContainsKey(doc);
    }

    /// <summary>
    /// Yields document keys, not word positions. These are the keys Join removes when this set is
    /// the excluded side.
    /// </summary>
    public override IEnumerator<int> GetPositions()
    {
        return _dict.Keys.GetEnumerator();
    }

    // Convert search results to public classes
    public override SearchResult SearchChunk(ReaderWriterLockWrapper lockWrapper,
        string query, SearchIndex4 searchIndex, SearchOptions options, ChunkSearchToken chunkToken, bool completed)
    {
        // An empty map gives a result with no documents that still carries isOptional and
        // completed.
        int dictCount = _dict.Count;
        if (dictCount == 0)
        {
            return new SearchResult(new FoundDocument[0], isOptional, query, chunkToken, completed);
        }

        // The capacity is the document count, but documents rejected by the filter are skipped, so
        // the returned array can be shorter.
        List<FoundDocument> fd = new List<FoundDocument>(dictCount);
        foreach (var p in _dict)
        {
            int doc = p.Key;
            DocumentInfo docInfo = searchIndex.GetDocumentInfo(doc);
            // The filter is consulted only when SearchDocumentFilter is set, and it is tested
            // against the document's file path.
            if (options.SearchDocumentFilter != null && !options.GetDocumentFilter().IsMatch(searchIndex, docInfo.FilePath))
                continue;

            var row = p.Value;
            var ff = new FoundDocumentField[row.Count];
            int totalDocOcc = 0;
            int curFld = 0;
            foreach (var index in row)
            {
                // The field key is passed to GetDocumentTitle to get the field's name.
                string name = searchIndex.GetDocumentTitle(index.Key);
                int fieldOcc = 0;
                int i = 0;
                // words and countOc are parallel arrays in the map's enumeration order. countOc
                // holds each word's position count and fieldOcc sums them, so a field with words
                // at 2 and 3 positions reports 5.
                string[] words = new string[index.Value.Count];
                int[] countOc = new int[index.Value.Count];
                foreach (var p2 in index.Value)
                {
                    string word = p2.Key;
                    var array = p2.Value;
                    words[i] = word;
                    countOc[i] = array.Length;
                    fieldOcc += array.Length;
                    i++;
                }
                totalDocOcc += fieldOcc;
                ff[curFld] = new FoundDocumentField(name, fieldOcc,
                    0d, words, countOc, SearchOperation.EmptyPropertyArray, SearchOperation.EmptyStringArrays, SearchOperation.EmptyIntArrays);
                curFld++;
            }

            // The document score is total occurrences divided by the document length from the
            // index; 6 occurrences with length 200 give 0.03. The cast to double comes before the
            // division, so a length of 0 gives Infinity, or NaN with 0 occurrences, and does not
            // throw.
            int aloc = searchIndex.GetDocumentLength(doc);
            bool useCaseSensitiveSearch = options.UseCaseSensitiveSearch;
            // Attributes are fetched with the passed lock wrapper only when RetrieveAttributes is
            // set; otherwise the shared empty array is used.
            var attr = options.RetrieveAttributes
                ? searchIndex.GetWordsForDocument(lockWrapper, docInfo.FilePath)
                : SearchOperation.EmptyAttributesArray;
            FoundDocument f = new FoundDocument(docInfo, (double)totalDocOcc / aloc, totalDocOcc,
                ff, SearchOperation.EmptyPropertyArray, attr, useCaseSensitiveSearch);
            fd.Add(f);
        }
        // isOptional and completed are passed through unchanged, so a truncation recorded by
        // TryMatchTextSpans reaches the caller here.
        return new SearchResult(fd.ToArray(), isOptional, query, chunkToken, completed);
    }
}
