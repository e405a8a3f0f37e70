/*
 * Matches index terms that consist only of ASCII digits and parse to a long within the inclusive
 * range from start to end. CreateMatcher hands itself to the term index as a sink; the term
 * enumeration calls Append, which gathers matching terms into one list per worker, and each
 * gathered term is then searched as an exact term. The query serializes its type tag, options,
 * start and end, and the stream constructor reads the options, start and end in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Search;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.QueryTree;

/// <summary>
/// Represents a search query for a range of numbers.
/// </summary>
internal sealed class NumericRangeQuery : SearchQuery, IBufferSink
{
    private readonly long start;
    private readonly long end;
    private ErrorList[] wildcardStringsVariations;

    /// <summary>
    /// Reads options, then start, then end, matching the order WriteTo uses after the type tag;
    /// this constructor does not read the tag itself.
    /// </summary>
    internal NumericRangeQuery(Stream reader)
    {
        this.ReadOptions(reader);
        start = BinarySerializer.ReadVarLong(reader);
        end = BinarySerializer.ReadVarLong(reader);
    }

    internal NumericRangeQuery(long start, long end)
    {
        if (start > end)
            throw new ArgumentException("The end value must be greater than or equal to the start value.");
        this.start = start;
        this.end = end;
    }

    /// <summary>
    /// Gets the range's start.
    /// </summary>
    public long GetRangeStart()
    {
        return start;
    }

    /// <summary>
    /// Gets the range's end.
    /// </summary>
    public long GetRangeEnd()
    {
        return end;
    }

    internal override bool IsPhraseQuery()
    {
        return true;
    }

    internal override TreeQueryType GetTreeQueryType()
    {
        return TreeQueryType.NumericRange;
    }

    /// <summary>
    /// Gets a child query specified by its index. Always returns null, as this query has no children.
    /// </summary>
    public override SearchQuery GetChild(int n)
    {
        return null;
    }

    /// <summary>
    /// Outputs this query as String.
    /// </summary>
    public override string ToString()
    {
        return start + "~~" + end;
    }

    internal override void WriteTo(Stream writer)
    {
        BinarySerializer.WriteVarInt((int)GetTreeQueryType(), writer);
        this.WriteOptions(writer);
        BinarySerializer.WriteVarLong(start, writer);
        BinarySerializer.WriteVarLong(end, writer);
    }

    internal override string FormatWith(SearchContext4 optionsJson)
    {
        return null;
    }

    /// <summary>
    /// A query that is already cancelled gets the basic searcher; otherwise cancellation is checked
    /// again after the term scan and before each collected term, returning the partly filled
    /// searcher.
    /// </summary>
    internal override SearchOperation CreateMatcher(SearchContext4 searchData)
    {
        if (searchData.IsCancelled())
        {
            return CreateBasicSearcher(searchData);
        }
        SearchOperation result;

        result = this.CreateSearcher(searchData);

        // Once the match count has reached the configured maximum, the term scan is skipped and
        // only the query text is written to the results.
        if (searchData.GetMatches().count >= searchData.GetSearchOptions().MaxTotalOccurrenceCount)
        {
            searchData.GetResults().WriteLine(ToString());
            return result;
        }

        StopWordDictionary stopWordDictionary = searchData.GetDictionaries().StopWordDictionary;

        string fieldName = FieldName;

        ParallelExecutor rangeMap = searchData.GetIndexer();

        int num_enumerator = rangeMap.GetWorkerCount();

        ErrorList[] wildcardStringsVariations = new ErrorList[num_enumerator];

        for (int i = 0; i < num_enumerator; i++)
            wildcardStringsVariations[i] = new ErrorList();

        // The per-worker lists sit in the field only while ForEachTerm runs, because Append reads
        // them from there; the field is set back to null afterwards.
        this.wildcardStringsVariations = wildcardStringsVariations;

        searchData.GetIndexLookup().GetTermIndex().ForEachTerm(rangeMap, this);

        this.wildcardStringsVariations = null;

        if (searchData.IsCancelled())
            return result;

        for (int i = 0; i < num_enumerator; i++)
        {
            List<string> wildcardStringsVariation = wildcardStringsVariations[i];
            int indexVariation = wildcardStringsVariation.Count;
            for (int j = 0; j < indexVariation; j++)
            {
                if (searchData.IsCancelled())
                    return result;

                String indexer = wildcardStringsVariation[j];
                // Stop words are reported to the results but are still searched.
                if (searchData.GetIndexSettings().UseStopWords && stopWordDictionary.Contains(indexer))
                    searchData.GetResults().WriteStopWord(indexer);

                // Passing the term as both bounds restricts the segment search to that exact term.
                searchData.SearchSegments(indexer, indexer, result, fieldName);
            }
        }
        return result;
    }

    /// <summary>
    /// The second argument serves as the term's length and the third as the index of the per-worker
    /// list. A term with any character outside '0'..'9' is dropped, so "-5" and "1a" never match;
    /// an empty term passes the digit check but fails to parse.
    /// </summary>
    public void Append(char[] document, int startIndex, int endIndex)
    {
        bool atLeastOneDigit = true;
        for (int i = 0; i < startIndex; i++)
        {
            if (document[i] < (char)0x30 || document[i] > (char)0x39)
            {
                atLeastOneDigit = false;
                break;
            }
        }

        if (atLeastOneDigit)
        {
            String s = new String(document, 0, startIndex);
            long value;
            // Terms too long for a long fail TryParse and are dropped; leading zeros are kept in
            // the stored term, so with range 5..10 "007" is added as "007", while "150" is
            // rejected.
            if (long.TryParse(s, out value) && value >= start && value <= end)
            {
                wildcardStringsVariations[endIndex].Add(s);
            }
        }
    }
}
