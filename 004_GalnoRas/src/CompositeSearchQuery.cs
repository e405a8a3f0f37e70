/*
 * Holds a search result as a map from document id to a map of inner ids to HitDetail, and combines
 * it with other result kinds. Intersect and Union hand off through double dispatch to the right
 * operand's matching overload, then merge optional flags and release both inputs, while the typed
 * overloads leave per-document merging to ResultMerger. Join removes the right side's positions.
 * SearchChunk finally turns the map into FoundDocument records with per-field term and phrase
 * counts and a density score.
 */
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;
using System.Collections.Generic;

internal sealed class CompositeSearchQuery : SearchOperation
{
    /// <summary>
    /// Inner keys are resolved through GetDocumentTitle in SearchChunk. UnionWithPhrase and Join
    /// reuse or change this dictionary instead of copying it, so a result can share it with its
    /// inputs.
    /// </summary>
    private Dictionary<int, Dictionary<int, HitDetail>> documents;

    public CompositeSearchQuery(SearchQuery query, int startIndex, int maxCount, DebugFlags context, Dictionary<int, Dictionary<int, HitDetail>> documentIDs) : base(query, startIndex, maxCount, context)
    {
        documents = documentIDs;
    }

    public Dictionary<int, Dictionary<int, HitDetail>> GetGroups()
    {
        return documents;
    }

    public override string Describe()
    {
        return "Composite";
    }

    public override void Release()
    {
        base.Release();
        // Only the reference is dropped; a result that received the same dictionary from
        // UnionWithPhrase or Join keeps using it.
        documents = null;
    }

    public override SearchOperation Intersect(SearchQuery query, SearchOperation right)
    {
        // The right operand calls back the IntersectWith overload that matches its own concrete
        // type, passing this composite. Both inputs are then released, so neither can be used once
        // the result is returned.
        SearchOperation result = right.IntersectWithPhrase(query, this);
        result.MergeOptional(this, right);
        Release();
        right.Release();
        return result;
    }

    public override SearchOperation IntersectWithTerm(SearchQuery query, LightHitSet right)
    {
        Dictionary<int, Dictionary<int, HitDetail>> documentIDs = ResultMerger.AddCountNodes(right.GetHits(), documents);
        return new CompositeSearchQuery(query, startIndex, maxCount, context, documentIDs);
    }

    public override SearchOperation IntersectWithSpan(SearchQuery query, PhraseMatches right)
    {
        Dictionary<int, Dictionary<int, HitDetail>> documentIDs = ResultMerger.AddCountNodes(right.GetEntries(), documents);
        return new CompositeSearchQuery(query, startIndex, maxCount, context, documentIDs);
    }

    public override SearchOperation IntersectWithPhrase(SearchQuery query, CompositeSearchQuery right)
    {
        Dictionary<int, Dictionary<int, HitDetail>> documentIDs1, documentIDs2;
        // Iterating the smaller map and probing the larger keeps the cost tied to the smaller one;
        // 10 versus 10,000 documents takes 10 lookups. On a tie this instance is iterated.
        if (documents.Count <= right.documents.Count)
        {
            documentIDs1 = documents;
            documentIDs2 = right.documents;
        }
        else
        {
            documentIDs1 = right.documents;
            documentIDs2 = documents;
        }
        var intersection = new Dictionary<int, Dictionary<int, HitDetail>>();
        foreach (KeyValuePair<int, Dictionary<int, HitDetail>> pair in documentIDs1)
        {
            int id = pair.Key;
            Dictionary<int, HitDetail> v;
            if (documentIDs2.TryGetValue(id, out v))
            {
                // Only ids present in both maps survive, and their inner maps are combined by
                // AddCountNodes.
                var merged = ResultMerger.AddCountNodes(pair.Value, v);
                intersection.Add(id, merged);
            }
        }
        return new CompositeSearchQuery(query, startIndex, maxCount, context, intersection);
    }

    public override SearchOperation Union(SearchQuery query, SearchOperation right)
    {
        // Same hand-off as Intersect, routed to the UnionWith overloads, with both inputs released
        // afterwards.
        SearchOperation result = right.UnionWithPhrase(query, this);
        result.MergeOptional(this, right);
        Release();
        right.Release();
        return result;
    }

    public override SearchOperation UnionWithTerm(SearchQuery query, LightHitSet right)
    {
        Dictionary<int, Dictionary<int, HitDetail>> documentIDs = ResultMerger.CombineDeepNodeMaps(right.GetHits(), documents);
        return new CompositeSearchQuery(query, startIndex, maxCount, context, documentIDs);
    }

    public override SearchOperation UnionWithSpan(SearchQuery query, PhraseMatches right)
    {
        Dictionary<int, Dictionary<int, HitDetail>> documentIDs = ResultMerger.CombineDeepNodeMaps(right.GetEntries(), documents);
        return new CompositeSearchQuery(query, startIndex, maxCount, context, documentIDs);
    }

    public override SearchOperation UnionWithPhrase(SearchQuery query, CompositeSearchQuery right)
    {
        Dictionary<int, Dictionary<int, HitDetail>> documentIDs, documentIDs2;
        // The larger map (this one on a tie) becomes the target and is changed in place, so the
        // returned query shares that dictionary with whichever input owned it. With 5,000 and 3
        // documents, only 3 inserts or merges happen.
        if (documents.Count >= right.documents.Count)
        {
            documentIDs = documents;
            documentIDs2 = right.documents;
        }
        else
        {
            documentIDs = right.documents;
            documentIDs2 = documents;
        }
        foreach (KeyValuePair<int, Dictionary<int, HitDetail>> pair in documentIDs2)
        {
            int id = pair.Key;
            Dictionary<int, HitDetail> v;
            if (documentIDs.TryGetValue(id, out v))
            {
                // An id found in both maps gets its inner maps merged; an id only in the smaller
                // map is inserted with its inner map as it is.
                var merged = ResultMerger.AddCountNodes(v, pair.Value);
                documentIDs[id] = merged;
            }
            else
            {
                documentIDs.Add(id, pair.Value);
            }
        }
        return new CompositeSearchQuery(query, startIndex, maxCount, context, documentIDs);
    }

    public override SearchOperation Join(SearchQuery query, SearchOperation right)
    {
        // Removing every id the right side yields leaves the documents matched here but not there.
        // The removal changes this instance's dictionary, which the returned query then reuses.
        var enumerator = right.GetPositions();
        while (enumerator.MoveNext())
        {
            documents.Remove(enumerator.Current);
        }
        var cond = new CompositeSearchQuery(query, startIndex, maxCount, context, documents);

        cond.MergeOptional(this, right);
        Release();
        right.Release();
        return cond;
    }

    public override bool IsMatchAt(int id)
    {
        return documents.ContainsKey(id);
    }

    public override IEnumerator<int> GetPositions()
    {
        return documents.Keys.GetEnumerator();
    }

    public override SearchResult SearchChunk(ReaderWriterLockWrapper searcher, string path, SearchIndex4 index, SearchOptions options, ChunkSearchToken nextSearchFromToken, bool errorIfLimitReached)
    {
        // An empty map returns an empty result at once, carrying the same optional flag and
        // continuation token.
        int documentCount = documents.Count;
        if (documentCount == 0)
        {
            return new SearchResult(new FoundDocument[0], isOptional, path, nextSearchFromToken, errorIfLimitReached);
        }
        var results = new List<FoundDocument>(documentCount);
        foreach (var documentPair in documents)
        {
            int id = documentPair.Key;
            DocumentInfo document = index.GetDocumentInfo(id);
            if (options.SearchDocumentFilter != null)
            {
                if (!options.GetDocumentFilter().IsMatch(index, document.FilePath))
                {
                    continue;
                }
            }
            var docfields = documentPair.Value;
            var fields = new FoundDocumentField[docfields.Count];
            int occurrenceCount = 0;
            int i = 0;
            // Used as a set: it gathers the distinct phrase keys across all fields of this
            // document, and its bool values are never read.
            var fieldPathsHash = new Dictionary<TermKey, bool>();
            foreach (KeyValuePair<int, HitDetail> fieldPair in docfields)
            {
                string name = index.GetDocumentTitle(fieldPair.Key);
                // A field's count adds every term frequency plus one per recorded phrase position.
                // Terms with 3 and 2 hits plus one phrase with a 2-element position array give 7.
                int count = 0;
                var regularDictionary = fieldPair.Value.TermFrequencies;
                string[] regularWords;
                int[] regularFrequences;
                if (regularDictionary == null)
                {
                    // Shared empty arrays are used when a field has no term data, so nothing is
                    // allocated for it.
                    regularWords = SearchOperation.EmptyStrings;
                    regularFrequences = SearchOperation.EmptyInts;
                }
                else
                {
                    int torrozo = 0;
                    regularWords = new string[regularDictionary.Count];
                    regularFrequences = new int[regularDictionary.Count];
                    foreach (KeyValuePair<string, int> item in regularDictionary)
                    {
                        var token = item.Key;
                        var count1 = item.Value;
                        regularWords[torrozo] = token;
                        regularFrequences[torrozo] = count1;
                        count += count1;
                        torrozo++;
                    }
                }
                var syntaxDictionary = fieldPair.Value.PhraseFrequencies;
                string[][] nameParts;
                int[] syntaxCounts;
                int[][] syntaxFrequences;
                if (syntaxDictionary == null)
                {
                    nameParts = SearchOperation.EmptyStringArrays;
                    syntaxCounts = SearchOperation.EmptyInts;
                    syntaxFrequences = SearchOperation.EmptyIntArrays;
                }
                else
                {
                    int torrozo = 0;
                    nameParts = new string[syntaxDictionary.Count][];
                    syntaxCounts = new int[syntaxDictionary.Count];
                    syntaxFrequences = new int[syntaxDictionary.Count][];
                    foreach (KeyValuePair<TermKey, int[]> item in syntaxDictionary)
                    {
                        var path1 = item.Key;
                        fieldPathsHash[path1] = false;
                        var frequences1 = item.Value;
                        nameParts[torrozo] = path1.Words;
                        syntaxCounts[torrozo] = frequences1.Length;
                        syntaxFrequences[torrozo] = frequences1;
                        count += frequences1.Length;
                        torrozo++;
                    }
                }
                occurrenceCount += count;
                fields[i] = new FoundDocumentField(name, count, 0, regularWords, regularFrequences, nameParts, syntaxCounts, syntaxFrequences);
                i++;
            }
            // Distinct phrase word lists for the whole document, in the dictionary's enumeration
            // order.
            var fieldsCewl = new string[fieldPathsHash.Count][];
            int exactWordInc = 0;
            foreach (TermKey tmp in fieldPathsHash.Keys)
            {
                fieldsCewl[exactWordInc] = tmp.Words;
                exactWordInc++;
            }
            int documentWordsCount = index.GetDocumentLength(id);
            bool caseSensitive = options.UseCaseSensitiveSearch;
            // The document's words are fetched only when RetrieveAttributes is set; otherwise the
            // shared empty array is passed.
            string[] attributes = options.RetrieveAttributes ? index.GetWordsForDocument(searcher, document.FilePath) : SearchOperation.EmptyStrings;
            // The score is occurrences divided by document length in double arithmetic, so 7 hits
            // in a 100-word document give 0.07. A length of 0 gives Infinity, or NaN when there
            // are also no hits.
            var found = new FoundDocument(document, occurrenceCount / (double)documentWordsCount, occurrenceCount, fields, fieldsCewl, attributes, caseSensitive);
            results.Add(found);
        }
        return new SearchResult(results.ToArray(), isOptional, path, nextSearchFromToken, errorIfLimitReached);
    }
}
