/*
 * Stores in-memory phrase matches as a nested map from document id to field id to word-sequence
 * key to start positions, and combines them with other search operations. The join methods extend
 * phrases by testing positions against a following word or phrase and fill the gap in the new key
 * with wildcards. The intersect and union methods hand off to the other operand's typed overload,
 * which picks the merge by its own concrete type, and then to ResultMerger. Join removes excluded
 * documents. JoinSequential, JoinSequentialRange, Intersect, Union and Join merge optional state
 * and then release both operands, which nulls _index, so an operand can't be used after it has
 * been combined this way. SearchChunk finally turns the remaining map into FoundDocument results,
 * scored by hits per document length.
 */
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Results;
using System;
using System.Collections.Generic;

/// <summary>
/// Memory implementaion of inverted index, phrase query
/// </summary>
internal sealed class PhraseMatches : SearchOperation {
    #region constructors

    /// <summary>
    /// A null index starts an empty map. Otherwise the given dictionary is kept by reference, so
    /// writes through this instance also reach any other holder of that dictionary.
    /// </summary>
    public PhraseMatches(SearchQuery query, int firstIndex, int lastIndex, DebugFlags context, Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> index) : base(query, firstIndex, lastIndex, context) {
        if (index == null) {
            _index = new Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>>();
        }
        else {
            _index = index;
        }
    }

    #endregion constructors

    #region public methods

    /// <summary>
    /// Returns the live map, not a copy. JoinWithSpan and JoinWithSpanRange read the left operand's
    /// matches through it.
    /// </summary>
    public Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> GetEntries() {
        return _index;
    }

    #endregion public methods

    #region internal methods

    [System.Runtime.CompilerServices.SpecialName]
    public override string Describe() {
        return "Phrase";
    }

    /// <summary>
    /// After base cleanup the map reference is dropped, so any later call on this instance that
    /// reads _index throws NullReferenceException. The combining methods call this only after their
    /// result is built and MergeOptional has run.
    /// </summary>
    public override void Release() {
        base.Release();
        _index = null;
    }

    /// <summary>
    /// Adds positions for a key in a document and field, creating the document and field maps on
    /// first use, and always returns true. For a new key the caller's array itself is stored, so
    /// later changes to it show up in the index. For an existing key a new array of old then new
    /// positions replaces it: for example [3, 9] plus [15] gives [3, 9, 15]. Duplicates are kept
    /// and nothing is sorted.
    /// </summary>
    public override bool TryMatchPositions(int documentId, int fieldId, TermKey position, int[] positions) {
        Dictionary<int, Dictionary<TermKey, int[]>> documentIndex;
        if (!_index.TryGetValue(documentId, out documentIndex)) {
            documentIndex = new Dictionary<int, Dictionary<TermKey, int[]>>();
            _index.Add(documentId, documentIndex);
        }
        Dictionary<TermKey, int[]> fieldIndex;
        if (!documentIndex.TryGetValue(fieldId, out fieldIndex)) {
            fieldIndex = new Dictionary<TermKey, int[]>();
            documentIndex.Add(fieldId, fieldIndex);
        }
        int[] oldArray;
        if (fieldIndex.TryGetValue(position, out oldArray)) {
            // Old positions fill the first oldArray.Length slots, and the new ones follow from
            // that offset.
            int[] newArray = new int[oldArray.Length + positions.Length];
            int i;
            for (i = 0; i < oldArray.Length; i++) {
                newArray[i] = oldArray[i];
            }
            int offset = oldArray.Length;
            int r;
            for (r = 0; r < positions.Length; r++) {
                newArray[offset + r] = positions[r];
            }
            fieldIndex[position] = newArray;
        }
        else {
            fieldIndex.Add(position, positions);
        }
        return true;
    }

    /// <summary>
    /// Lets the second operand run its JoinWithSpan with this phrase as the left side, so the right
    /// operand's type decides how adjacency is tested. Depth is the exact number of gap words
    /// between the two. MergeOptional must read both operands before Release nulls their maps.
    /// </summary>
    public override SearchOperation JoinSequential(SearchQuery query, int depth, SearchOperation second) {
        SearchOperation memoryIndex = second;
        memoryIndex = memoryIndex.JoinWithSpan(query, depth, this);
        memoryIndex.MergeOptional(this, second);
        Release();
        second.Release();
        return memoryIndex;
    }

    /// <summary>
    /// Range form of JoinSequential. The second operand's JoinWithSpanRange accepts any gap from
    /// minDistance to maxDistance words, and then the same merge-and-release order follows.
    /// </summary>
    public override SearchOperation JoinSequentialRange(SearchQuery query, int minDistance, int maxDistance, SearchOperation second) {
        SearchOperation memoryIndex = second;
        memoryIndex = memoryIndex.JoinWithSpanRange(query, minDistance, maxDistance, this);
        memoryIndex.MergeOptional(this, second);
        Release();
        second.Release();
        return memoryIndex;
    }

    /// <summary>
    /// Extends a single-word match set (left) with this phrase's entries (right). A word at
    /// position p matches a phrase that starts exactly at p + 1 + depth, and the match is stored at
    /// p. Example: word x at 4, depth 2, phrase [a, b] at 7 gives the key [x, W, W, a, b] at
    /// position 4, where W is WildcardQuery.Wildcard. Documents or fields missing from either side
    /// produce nothing.
    /// </summary>
    public override SearchOperation JoinWithProximity(SearchQuery query, int depth, HeavyMatchSet word) {
        PhraseMatches result = new PhraseMatches(query, startIndex, endIndex, context, null);
        Dictionary<int, Dictionary<int, Dictionary<string, int[]>>> wordIndex = word.GetMatches();
        Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> phraseIndex = _index;

        foreach (KeyValuePair<int, Dictionary<int, Dictionary<string, int[]>>> pair1 in wordIndex) {
            int documentId = pair1.Key;
            Dictionary<int, Dictionary<TermKey, int[]>> rightDocumentIndex;
            if (!phraseIndex.TryGetValue(documentId, out rightDocumentIndex)) {
                continue;
            }

            foreach (KeyValuePair<int, Dictionary<string, int[]>> pair2 in pair1.Value) {
                int fieldId = pair2.Key;
                Dictionary<TermKey, int[]> rightFieldsIndex;
                if (rightDocumentIndex.TryGetValue(fieldId, out rightFieldsIndex)) {
                    foreach (KeyValuePair<string, int[]> pair3 in pair2.Value) {
                        string leftWord = pair3.Key;
                        int[] leftPositions = pair3.Value;
                        foreach (KeyValuePair<TermKey, int[]> pair4 in rightFieldsIndex) {
                            string[] rightWords = pair4.Key.Subwords;
                            int rightLength = rightWords.Length;
                            int[] rightPositions = pair4.Value;
                            // A fresh list for each word and phrase-key pair, so positions never
                            // mix between pairs.
                            List<int> matched = new List<int>();
                            for (int i = 0; i < leftPositions.Length; i++) {
                                int leftPos = leftPositions[i];
                                int pos = leftPos + 1 + depth;
                                // Each right position equal to the target adds the left position
                                // once, so a duplicated right position gives a duplicated match.
                                for (int r = 0; r < rightPositions.Length; r++) {
                                    if (pos == rightPositions[r]) {
                                        matched.Add(leftPos);
                                    }
                                }
                            }
                            if (matched.Count > 0) {
                                // Key layout: the word, then one wildcard per gap word, then the
                                // phrase words.
                                string[] words = new string[1 + depth + rightLength];
                                words[0] = leftWord;
                                for (int i = 0; i < depth; i++) {
                                    words[1 + i] = WildcardQuery.Wildcard;
                                }
                                int index = 1 + depth;
                                for (int i = 0; i < rightWords.Length; i++) {
                                    words[index + i] = rightWords[i];
                                }
                                TermKey newPosition = new TermKey(words);
                                result.TryMatchPositions(documentId, fieldId, newPosition, matched.ToArray());
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Like JoinWithProximity, but the gap d = rightPos - (leftPos + 1) may be any value from
    /// minDistance to maxDistance. Each distinct d gets its own key with d wildcards. Example: a
    /// word at 4 and a phrase at 8 with range 1..3 give d = 3 and the key [word, W, W, W, phrase
    /// words] at 4. A phrase at 5 gives d = 0, which is outside that range.
    /// </summary>
    public override SearchOperation JoinWithProximityRange(SearchQuery query, int minDistance, int maxDistance, HeavyMatchSet word) {
        // Groups matched left positions by gap size. It is reused for each word and phrase-key
        // pair and cleared once its groups are written.
        Dictionary<int, List<int>> NewPositions = new Dictionary<int, List<int>>();
        PhraseMatches result = new PhraseMatches(query, startIndex, endIndex, context, null);
        Dictionary<int, Dictionary<int, Dictionary<string, int[]>>> wordIndex = word.GetMatches();
        Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> phraseIndex = _index;

        foreach (KeyValuePair<int, Dictionary<int, Dictionary<string, int[]>>> pair1 in wordIndex) {
            int documentId = pair1.Key;
            Dictionary<int, Dictionary<TermKey, int[]>> rightDocumentIndex;
            if (!phraseIndex.TryGetValue(documentId, out rightDocumentIndex)) {
                continue;
            }

            foreach (KeyValuePair<int, Dictionary<string, int[]>> pair2 in pair1.Value) {
                int fieldId = pair2.Key;
                Dictionary<TermKey, int[]> rightFieldsIndex;
                if (!rightDocumentIndex.TryGetValue(fieldId, out rightFieldsIndex)) {
                    continue;
                }
                foreach (KeyValuePair<string, int[]> pair3 in pair2.Value) {
                    string leftWord = pair3.Key;
                    int[] leftPositions = pair3.Value;
                    foreach (KeyValuePair<TermKey, int[]> pair4 in rightFieldsIndex) {
                        string[] rightWords = pair4.Key.Subwords;
                        int rightLength = rightWords.Length;
                        int[] rightPositions = pair4.Value;
                        for (int i = 0; i < leftPositions.Length; i++) {
                            int leftPos = leftPositions[i];
                            int pos = leftPos + 1;
                            for (int j = 0; j < rightPositions.Length; j++) {
                                int distance = rightPositions[j] - pos;
                                if (minDistance <= distance && maxDistance >= distance) {
                                    List<int> list;
                                    if (!NewPositions.TryGetValue(distance, out list)) {
                                        list = new List<int>();
                                        NewPositions.Add(distance, list);
                                    }
                                    list.Add(leftPos);
                                }
                            }
                        }
                        // Writes one key per distance found. The Clear afterwards keeps these
                        // groups from carrying into the next key pair.
                        if (NewPositions.Count > 0) {
                            foreach (KeyValuePair<int, List<int>> red in NewPositions) {
                                int distance = red.Key;
                                List<int> newPositions = red.Value;
                                string[] words = new string[1 + distance + rightLength];
                                words[0] = leftWord;
                                for (int i = 0; i < distance; i++) {
                                    words[1 + i] = WildcardQuery.Wildcard;
                                }
                                int index = 1 + distance;
                                for (int i = 0; i < rightWords.Length; i++) {
                                    words[index + i] = rightWords[i];
                                }
                                TermKey p = new TermKey(words);
                                result.TryMatchPositions(documentId, fieldId, p, newPositions.ToArray());
                            }
                            NewPositions.Clear();
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Here the argument is the left phrase and this instance is the right one. A left phrase of
    /// length L at p matches a right phrase that starts exactly at p + L + depth. The result key is
    /// the left words, then depth wildcards, then the right words, stored at p. Example: left [a,
    /// b] at 10, depth 1 and right [c] at 13 give [a, b, W, c] at 10.
    /// </summary>
    public override SearchOperation JoinWithSpan(SearchQuery query, int depth, PhraseMatches phrase) {
        PhraseMatches result = new PhraseMatches(query, startIndex, endIndex, context, null);
        Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> leftIndex = phrase.GetEntries();
        Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> rightIndex = _index;

        foreach (KeyValuePair<int, Dictionary<int, Dictionary<TermKey, int[]>>> pair1 in leftIndex) {
            int documentId = pair1.Key;
            Dictionary<int, Dictionary<TermKey, int[]>> rightDocumentIndex;
            if (!rightIndex.TryGetValue(documentId, out rightDocumentIndex)) {
                continue;
            }

            foreach (KeyValuePair<int, Dictionary<TermKey, int[]>> pair2 in pair1.Value) {
                int fieldId = pair2.Key;
                Dictionary<TermKey, int[]> rightFieldsIndex;
                if (!rightDocumentIndex.TryGetValue(fieldId, out rightFieldsIndex)) {
                    continue;
                }
                foreach (KeyValuePair<TermKey, int[]> pair3 in pair2.Value) {
                    string[] leftWords = pair3.Key.Subwords;
                    int leftLength = leftWords.Length;
                    int[] leftPositions = pair3.Value;
                    foreach (KeyValuePair<TermKey, int[]> pair4 in rightFieldsIndex) {
                        string[] rightWords = pair4.Key.Subwords;
                        int rightLength = rightWords.Length;
                        int[] rightPositions = pair4.Value;
                        // A fresh list for each left and right key pair.
                        List<int> matched = new List<int>();
                        for (int i = 0; i < leftPositions.Length; i++) {
                            int leftPos = leftPositions[i];
                            // Target start for the right phrase: just past the left phrase's last
                            // word, plus depth gap words.
                            int pos = leftPos + leftLength + depth;
                            for (int j = 0; j < rightPositions.Length; j++) {
                                if (pos == rightPositions[j]) {
                                    matched.Add(leftPos);
                                }
                            }
                        }
                        if (matched.Count > 0) {
                            string[] words = new string[leftLength + depth + rightLength];
                            for (int i = 0; i < leftWords.Length; i++) {
                                words[i] = leftWords[i];
                            }
                            for (int i = 0; i < depth; i++) {
                                words[leftLength + i] = WildcardQuery.Wildcard;
                            }
                            int index = leftLength + depth;
                            for (int i = 0; i < rightWords.Length; i++) {
                                words[index + i] = rightWords[i];
                            }
                            TermKey newPosition = new TermKey(words);
                            result.TryMatchPositions(documentId, fieldId, newPosition, matched.ToArray());
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Range form of JoinWithSpan. The gap d = rightPos - (leftPos + leftLength) must lie from
    /// minDistance to maxDistance, and each distinct d gives its own key with d wildcards. Example:
    /// left [a, b] at 10 and right [c] at 14 with range 0..2 give d = 2 and the key [a, b, W, W, c]
    /// at 10.
    /// </summary>
    public override SearchOperation JoinWithSpanRange(SearchQuery query, int minDistance, int maxDistance, PhraseMatches phrase) {
        // Gap size to matched left positions. It is shared across key pairs and emptied after each
        // pair's keys are written.
        Dictionary<int, List<int>> NewPositions = new Dictionary<int, List<int>>();
        PhraseMatches result = new PhraseMatches(query, startIndex, endIndex, context, null);
        Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> leftIndex = phrase.GetEntries();
        Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> rightIndex = _index;

        foreach (KeyValuePair<int, Dictionary<int, Dictionary<TermKey, int[]>>> pair1 in leftIndex) {
            int documentId = pair1.Key;
            Dictionary<int, Dictionary<TermKey, int[]>> rightDocumentIndex;
            if (!rightIndex.TryGetValue(documentId, out rightDocumentIndex)) {
                continue;
            }

            foreach (KeyValuePair<int, Dictionary<TermKey, int[]>> pair2 in pair1.Value) {
                int fieldId = pair2.Key;
                Dictionary<TermKey, int[]> rightFieldsIndex;
                if (!rightDocumentIndex.TryGetValue(fieldId, out rightFieldsIndex)) {
                    continue;
                }
                foreach (KeyValuePair<TermKey, int[]> pair3 in pair2.Value) {
                    string[] leftWords = pair3.Key.Subwords;
                    int leftLength = leftWords.Length;
                    int[] leftPositions = pair3.Value;
                    foreach (KeyValuePair<TermKey, int[]> pair4 in rightFieldsIndex) {
                        string[] rightWords = pair4.Key.Subwords;
                        int rightLength = rightWords.Length;
                        int[] rightPositions = pair4.Value;
                        for (int i = 0; i < leftPositions.Length; i++) {
                            int leftPos = leftPositions[i];
                            int pos = leftPos + leftLength;
                            for (int r = 0; r < rightPositions.Length; r++) {
                                int distance = rightPositions[r] - pos;
                                if (minDistance <= distance && maxDistance >= distance) {
                                    List<int> matched;
                                    if (!NewPositions.TryGetValue(distance, out matched)) {
                                        matched = new List<int>();
                                        NewPositions.Add(distance, matched);
                                    }
                                    matched.Add(leftPos);
                                }
                            }
                        }
                        // One result key per distinct gap. Clearing afterwards stops the next key
                        // pair from reusing these positions.
                        if (NewPositions.Count > 0) {
                            foreach (KeyValuePair<int, List<int>> pair5 in NewPositions) {
                                int distance = pair5.Key;
                                List<int> newPositions = pair5.Value;
                                string[] words = new string[leftLength + distance + rightLength];
                                for (int i = 0; i < leftWords.Length; i++) {
                                    words[i] = leftWords[i];
                                }
                                for (int i = 0; i < distance; i++) {
                                    words[leftLength + i] = WildcardQuery.Wildcard;
                                }
                                int index = leftLength + distance;
                                for (int i = 0; i < rightWords.Length; i++) {
                                    words[index + i] = rightWords[i];
                                }
                                TermKey p = new TermKey(words);
                                result.TryMatchPositions(documentId, fieldId, p, newPositions.ToArray());
                            }
                            NewPositions.Clear();
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Lets the second operand's IntersectWithSpan pick the merge for its concrete type, then
    /// merges optional state and releases both operands, in that order.
    /// </summary>
    public override SearchOperation Intersect(SearchQuery query, SearchOperation second) {
        SearchOperation memoryIndex = second.IntersectWithSpan(query, this);
        memoryIndex.MergeOptional(this, second);
        Release();
        second.Release();
        return memoryIndex;
    }

    /// <summary>
    /// Intersects with a single-word hit set. ResultMerger.AddCountNodes combines the word's hits
    /// with this map into per-document, per-field HitDetail entries, which are wrapped as a
    /// CompositeSearchQuery. Neither operand is released here.
    /// </summary>
    public override SearchOperation IntersectWithTerm(SearchQuery query, LightHitSet word) {
        Dictionary<int, Dictionary<int, HitDetail>> result_exceptions = ResultMerger.AddCountNodes(word.GetHits(), _index);
        return new CompositeSearchQuery(query, startIndex, endIndex, context, result_exceptions);
    }

    /// <summary>
    /// Keeps only documents present in both phrase maps, combining each shared document's field
    /// maps with ResultMerger.AddCountNodes. Neither input map is changed; the result gets a new
    /// top-level dictionary.
    /// </summary>
    public override SearchOperation IntersectWithSpan(SearchQuery query, PhraseMatches second) {
        Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> outer, inner;
        // Use outer and inner indexes to increase performance
        if (_index.Count <= second._index.Count) {
            outer = _index;
            inner = second._index;
        }
        else {
            outer = second._index;
            inner = _index;
        }
        Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> phrase_exceptions = new Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>>();
        foreach (KeyValuePair<int, Dictionary<int, Dictionary<TermKey, int[]>>> pair1 in outer) {
            int documentId = pair1.Key;
            Dictionary<int, Dictionary<TermKey, int[]>> fieldIndex;
            if (inner.TryGetValue(documentId, out fieldIndex)) {
                Dictionary<int, Dictionary<TermKey, int[]>> docException = ResultMerger.AddCountNodes(pair1.Value, fieldIndex);
                phrase_exceptions.Add(documentId, docException);
            }
        }
        PhraseMatches exceptions = new PhraseMatches(query, startIndex, endIndex, context, phrase_exceptions);
        return exceptions;
    }

    /// <summary>
    /// Intersects with a composite result by merging this map with the other operand's groups
    /// through AddCountNodes into HitDetail entries.
    /// </summary>
    public override SearchOperation IntersectWithPhrase(SearchQuery query, CompositeSearchQuery exceptions) {
        Dictionary<int, Dictionary<int, HitDetail>> result_exceptions = ResultMerger.AddCountNodes(_index, exceptions.GetGroups());
        return new CompositeSearchQuery(query, startIndex, endIndex, context, result_exceptions);
    }

    /// <summary>
    /// Lets the second operand's UnionWithSpan pick the merge, then merges optional state and
    /// releases both operands.
    /// </summary>
    public override SearchOperation Union(SearchQuery query, SearchOperation second) {
        SearchOperation memoryIndex = second.UnionWithSpan(query, this);
        memoryIndex.MergeOptional(this, second);
        Release();
        second.Release();
        return memoryIndex;
    }

    /// <summary>
    /// Unites with a single-word hit set. ResultMerger.CombineDeepNodeMaps builds the combined
    /// per-document, per-field HitDetail map.
    /// </summary>
    public override SearchOperation UnionWithTerm(SearchQuery query, LightHitSet word) {
        Dictionary<int, Dictionary<int, HitDetail>> score_exceptions = ResultMerger.CombineDeepNodeMaps(word.GetHits(), _index);
        return new CompositeSearchQuery(query, startIndex, endIndex, context, score_exceptions);
    }

    /// <summary>
    /// Unites two phrase maps in place. The map with more documents is the target, and the other's
    /// documents are merged into it, so the larger operand's dictionary is changed and shared by
    /// the result. Example: 5 documents here and 2 there, one shared: the shared one is replaced by
    /// AddCountNodes of both field maps and the other is added, which gives 6.
    /// </summary>
    public override SearchOperation UnionWithSpan(SearchQuery query, PhraseMatches phrase) {
        Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> left_index, right_index;
        // On a tie in document count, this instance's map is the target.
        if (_index.Count >= phrase._index.Count) {
            left_index = _index;
            right_index = phrase._index;
        }
        else {
            left_index = phrase._index;
            right_index = _index;
        }
        foreach (KeyValuePair<int, Dictionary<int, Dictionary<TermKey, int[]>>> pair in right_index) {
            int documentId = pair.Key;
            Dictionary<int, Dictionary<TermKey, int[]>> field_index;
            if (left_index.TryGetValue(documentId, out field_index)) {
                Dictionary<int, Dictionary<TermKey, int[]>> dictionary3 = ResultMerger.AddCountNodes(field_index, pair.Value);
                left_index[documentId] = dictionary3;
            }
            else {
                // Documents found only in the smaller map are added by reference and share their
                // field maps with it.
                left_index.Add(documentId, pair.Value);
            }
        }
        PhraseMatches result = new PhraseMatches(query, startIndex, endIndex, context, left_index);
        return result;
    }

    /// <summary>
    /// Unites with a composite result by merging this map with its groups through
    /// CombineDeepNodeMaps.
    /// </summary>
    public override SearchOperation UnionWithPhrase(SearchQuery query, CompositeSearchQuery exceptions) {
        Dictionary<int, Dictionary<int, HitDetail>> scoreExceptions = ResultMerger.CombineDeepNodeMaps(_index, exceptions.GetGroups());
        return new CompositeSearchQuery(query, startIndex, endIndex, context, scoreExceptions);
    }

    /// <summary>
    /// Exclusion: each document id yielded by the second operand is removed from this map in place.
    /// Example: {1, 4, 7} minus {4, 9} leaves {1, 7}, and ids not present here are ignored by
    /// Dictionary.Remove.
    /// </summary>
    public override SearchOperation Join(SearchQuery query, SearchOperation second) {
        IEnumerator<int> excluded = second.GetPositions();
        while (excluded.MoveNext()) {
            _index.Remove(excluded.Current);
        }
        // The result wraps the same trimmed dictionary and is built before Release, so the map
        // stays reachable after this instance drops its reference.
        PhraseMatches result = new PhraseMatches(query, startIndex, endIndex, context, _index);
        result.MergeOptional(this, second);
        Release();
        second.Release();
        return result;
    }

    /// <summary>
    /// True when the document id is a key of the map.
    /// </summary>
    public override bool IsMatchAt(int documentId) {
        return _index.ContainsKey(documentId);
    }

    /// <summary>
    /// Yields document ids only. The enumerator reads the live key collection, so changing _index
    /// while it is in use makes MoveNext throw.
    /// </summary>
    public override System.Collections.Generic.IEnumerator<int> GetPositions() {
        IEnumerator<int> keysEnumerator = _index.Keys.GetEnumerator();
        return keysEnumerator;
    }

    /// <summary>
    /// Builds one FoundDocument for each document in the map that passes the optional filter,
    /// copying its fields, keys and positions into FoundDocumentField arrays. The document score is
    /// total hits divided by the document length from indexedInfo: 6 positions over two fields with
    /// a length of 120 gives 0.05. An empty map returns an empty result without touching
    /// indexedInfo.
    /// </summary>
    public override SearchResult SearchChunk(ReaderWriterLockWrapper index, string indexPath, SearchIndex4 indexedInfo, GalnoRas.Search.Options.SearchOptions options, ChunkSearchToken chunkSearchToken, bool moreResults) {
        int docId = 0;
        if (_index.Count == 0) {
            return new SearchResult(new FoundDocument[0], isOptional, indexPath, chunkSearchToken, moreResults);
        }

        // The capacity is an upper bound, since filtered documents leave the list shorter.
        List<FoundDocument> documents = new List<FoundDocument>(_index.Count);
        foreach (KeyValuePair<int, Dictionary<int, Dictionary<TermKey, int[]>>> pair1 in _index) {
            docId = pair1.Key;

            DocumentInfo docInfo = indexedInfo.GetDocumentInfo(docId);
            // The filter is consulted only when options.SearchDocumentFilter is set, and rejected
            // documents get no entry at all.
            if (options.SearchDocumentFilter != null && !options.GetDocumentFilter().IsMatch(indexedInfo, docInfo.FilePath)) {
                continue;
            }
            Dictionary<int, Dictionary<TermKey, int[]>> fieldDictionary = pair1.Value;
            FoundDocumentField[] docFields = new FoundDocumentField[fieldDictionary.Count];

            int fieldCount = 0;
            int hitCount = 0;
            // Used as a set of distinct keys across all fields of this document; its bool values
            // are never read.
            Dictionary<TermKey, bool> uniquePos = new Dictionary<TermKey, bool>();
            foreach (KeyValuePair<int, Dictionary<TermKey, int[]>> pair2 in fieldDictionary) {
                string fieldName = indexedInfo.GetDocumentTitle(pair2.Key);

                // num7 totals the positions in this field, and num6 is the slot index shared by
                // the three parallel arrays.
                int num7 = 0, num6 = 0;
                // The three arrays are filled in the same enumeration pass, so slot k of each one
                // refers to the same key.
                string[][] wordsArray = new string[pair2.Value.Count][];
                // Each slot holds the number of positions the key has in this field
                // (positions.Length).
                int[] subWordsCount = new int[pair2.Value.Count];
                int[][] matchingPositions = new int[wordsArray.Length][];

                foreach (KeyValuePair<TermKey, int[]> pair3 in pair2.Value) {
                    TermKey position = pair3.Key;
                    uniquePos[position] = false;

                    int[] positions = pair3.Value;
                    string[] posWords = position.Subwords;
                    wordsArray[num6] = posWords;
                    subWordsCount[num6] = positions.Length;
                    matchingPositions[num6] = positions;
                    num7 += positions.Length;

                    num6++;
                }
                // Document hits are the sum of all positions over every field.
                hitCount += num7;
                docFields[fieldCount] = new FoundDocumentField(fieldName, num7, 0d, SearchOperation.StopWords, SearchOperation.AccessDeniedWords, wordsArray, subWordsCount, matchingPositions);
                fieldCount++;
            }

            // One entry per distinct key found in any field of the document.
            string[][] allWordsArray = new string[uniquePos.Count][];
            int j = 0;
            foreach (TermKey position in uniquePos.Keys) {
                allWordsArray[j] = position.Subwords;
                j++;
            }

            // Divisor for the score. Both operands are cast to double, so a length of 0 gives
            // infinity, or NaN when there are no hits, rather than an exception.
            int fieldCountIndex = indexedInfo.GetDocumentLength(docId);
            bool useCaseSensitiveSearch = options.UseCaseSensitiveSearch;
            // With RetrieveAttributes set, the per-document words from indexedInfo are passed;
            // otherwise the shared SearchOperation.StopWords list is used.
            string[] stopWords = options.RetrieveAttributes ? indexedInfo.GetWordsForDocument(index, docInfo.FilePath) : SearchOperation.StopWords;
            FoundDocument document = new FoundDocument(docInfo, (double) hitCount / (double) fieldCountIndex, hitCount, docFields, allWordsArray, stopWords, useCaseSensitiveSearch);
            documents.Add(document);
        }
        return new SearchResult(documents.ToArray(), isOptional, indexPath, chunkSearchToken, moreResults);
    }

    #endregion internal methods

    #region private fields

    /// <summary>
    /// Document id, then field id, then word-sequence key (words and wildcards), then the start
    /// positions of that sequence in the field. Release sets it to null.
    /// </summary>
    private Dictionary<int, Dictionary<int, Dictionary<TermKey, int[]>>> _index;

    #endregion private fields
}
