/*
 * A field query that matches dates from a start date to an end date, both included. It is built
 * from two dates, which it checks, or read from a stream in the order WriteTo writes it.
 * CreateMatcher expands the range into formatted dates for each configured DateFormat and collects
 * the distinct term sequences. It keeps only sequences whose terms all appear in the index word
 * list, and unions a sequential per-term search for each. FormatWith reports compact indexes as
 * unsupported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GalnoRas.Search;
using GalnoRas.Search.QueryTree;
using GalnoRas.Search.Options;
using GalnoRas.Search.Dictionaries;

internal sealed class DateRangeQuery : SearchQuery {
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly DateTime startDate;

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly DateTime endDate;

  /// <summary>
  /// Reads options, then the start date, then the end date, the order WriteTo uses after its
  /// leading type tag. This constructor does not check that start is on or before end.
  /// </summary>
  internal DateRangeQuery(Stream stream) {
    this.ReadOptions(stream);
    startDate = BinarySerializer.ReadDateTime(stream);
    endDate = BinarySerializer.ReadDateTime(stream);
  }

  internal DateRangeQuery(DateTime start, DateTime end) {
    // Equal dates are allowed and give a one-day range; only a start later than the end is
    // rejected.
    if (start > end) {
      throw new ArgumentException("The end value must be greater than or equal to the start value.");
    }

    startDate = start;
    endDate = end;
  }

  public DateTime GetStartDate() {
    return startDate;
  }

  public DateTime GetEndDate() {
    return endDate;
  }

  internal override bool IsFieldQuery() {
    return true;
  }

  internal override TreeQueryType GetTreeQueryType() {
    return TreeQueryType.DateRange;
  }

  public override SearchQuery GetChild(int index) {
    return null;
  }

  /// <summary>
  /// Both ends are written as year-month-day with the invariant culture, so the time of day is
  /// dropped. This string is also what CreateMatcher passes when it reports the occurrence limit.
  /// </summary>
  public override string ToString() {
    return string.Concat(new string[5
    ] { "daterange(", startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), "~~", endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), ")"
    });
  }

  internal override void WriteTo(Stream stream) {
    BinarySerializer.WriteVarInt((int)GetTreeQueryType(), stream);
    this.WriteOptions(stream);
    BinarySerializer.Write(startDate, stream);
    BinarySerializer.Write(endDate, stream);
  }

  /// <summary>
  /// Returns an error message for a compact index, and null, meaning no complaint, for any other
  /// index type.
  /// </summary>
  internal override string FormatWith(SearchContext4 context) {
    if (context.GetIndexSettings().IndexType == IndexType.CompactIndex) {
      return "Compact index does not support date range search.";
    }

    return null;
  }

  internal override SearchOperation CreateMatcher(SearchContext4 context) {
    // A context that is already cancelled gets the basic searcher, and no dates are expanded.
    if (context.IsCancelled()) {
      return CreateBasicSearcher(context);
    }

    SearchOptions options = context.GetSearchOptions();
    SearchOperation result = new PhraseMatches(this, options.MaxTotalOccurrenceCount, options.MaxOccurrenceCountPerTerm, context.GetMatches(), null);
    // When the shared match set has already reached the total occurrence limit, the limit is
    // reported and the empty phrase result is returned without any search.
    if (context.GetMatches().TotalOccurrenceCount >= options.MaxTotalOccurrenceCount) {
      context.GetResults().ReportOccurrenceLimit(ToString());
      return result;
    }

    DateFormatCollection dateFormats = ResolveOptions(context).DateFormats;
    Alphabet alphabet = context.GetDictionaries().Alphabet;
    // Used as a set of term sequences: entries are assigned rather than added, so a key produced
    // again by another date or format does not throw.
    Dictionary<TermKey, bool> termKeys = new Dictionary<TermKey, bool>();
    if (dateFormats != null) {
      foreach (DateFormat dateFormat in dateFormats) {
        if (context.IsCancelled()) {
          return result;
        }

        if (dateFormat == null) {
          continue;
        }

        // If any code point of the format's separator has a character type in the alphabet, the
        // formatted date is split into the alphabet's character runs. Otherwise the format's own
        // elements become the terms.
        int[] separator = CodePointConverter.ToCodePoints(dateFormat.GetDateSeparator());
        bool stepByDay = dateFormat.ContainsDay();
        bool separatorInAlphabet = false;
        for (int i = 0; i < separator.Length; i++) {
          if (alphabet.HasCharacterType(separator[i])) {
            separatorInAlphabet = true;
            break;
          }
        }

        // Formats with a day step one day at a time from the start date. Other formats start on
        // the first of the start month: for day 17, AddDays(1 - 17) moves back 16 days to day 1,
        // and .Date drops the time.
        DateTime date = stepByDay ? startDate : startDate.Date.AddDays(1 - startDate.Day);
        while (date <= endDate) {
          string[] terms;
          if (separatorInAlphabet) {
            List<int[]> runs = alphabet.GetCharacterRuns(dateFormat.FormatDate(date));
            terms = new string[runs.Count];
            for (int i = 0; i < terms.Length; i++) {
              int[] run = runs[i];
              terms[i] = CodePointConverter.ToUtf16String(run, 0, run.Length);
            }
          } else {
            terms = dateFormat.FormatElements(date);
          }

          termKeys[new TermKey(terms)] = false;
          if (stepByDay) {
            date = date.AddDays(1d);
          } else {
            // Month steps begin on the first day of the start month, so every month up to the
            // end date is produced.
            date = date.AddMonths(1);
          }
        }
      }
    }

    // Cancellation here returns the union built so far. A term sequence is searched only when
    // every one of its terms is in the index word list.
    foreach (TermKey termKey in termKeys.Keys) {
      if (context.IsCancelled()) {
        return result;
      }

      if (AllTermsIndexed(context, termKey.Terms)) {
        SearchOperation termOperation = SearchTermKey(context, termKey);
        result = result.Union(this, termOperation);
      }
    }

    return result;
  }

  /// <summary>
  /// An empty term array counts as fully indexed and returns true.
  /// </summary>
  private bool AllTermsIndexed(SearchContext4 context, string[] terms) {
    for (int i = 0; i < terms.Length; i++) {
      if (!context.GetIndexLookup().GetWords().Contains(terms[i])) {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// Each term is searched on its own into a fresh HeavyMatchSet within the query's field. The sets
  /// are then joined with JoinSequential in term order. A stop word is reported but still searched.
  /// An empty term array returns null.
  /// </summary>
  private SearchOperation SearchTermKey(SearchContext4 context, TermKey termKey) {
    string fieldName = FieldName;
    SearchOptions options = context.GetSearchOptions();
    StopWordDictionary stopWords = context.GetDictionaries().StopWordDictionary;
    SearchOperation result = null;
    string[] terms = termKey.Terms;
    for (int i = 0; i < terms.Length; i++) {
      HeavyMatchSet matches = new HeavyMatchSet(this, options.MaxTotalOccurrenceCount, options.MaxOccurrenceCountPerTerm, context.GetMatches(), null);
      string term = terms[i];
      if (context.GetIndexSettings().UseStopWords && stopWords.Contains(term)) {
        context.GetResults().ReportStopWord(term);
      }

      context.SearchSegments(term, term, matches, fieldName);
      if (result == null) {
        result = matches;
      } else {
        result = result.JoinSequential(this, 0, matches);
      }
    }

    return result;
  }
}
