/*
 * Represents a single-word search node holding a display text and the term to look up. It
 * serialises as its tree type tag, options, text and term, and the stream constructor reads back
 * options, text and term in that order. CreateMatcher either searches the term alone when
 * case-sensitive search is on, or runs SearchWithExpansions. That method grows a word set through
 * keyboard-layout correction, spelling correction, homophones, synonyms, word forms and fuzzy
 * matches, raising a phase event after each enabled stage, and finally searches segments for every
 * collected word. Cancellation checks between steps return the operation built so far.
 */
using GalnoRas.Search;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.Events;
using GalnoRas.Search.Options;
using GalnoRas.Search.QueryTree;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class WordQuery : SearchQuery
{
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private string text;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private string term;
  /// <summary>
  /// Must read fields in the same order WriteTo writes them after the type tag: options, then text,
  /// then term.
  /// </summary>
  internal WordQuery(System.IO.Stream stream)
  {
    base.ReadOptions(stream);
    text = BinarySerializer.ReadString(stream);
    term = BinarySerializer.ReadString(stream);
  }
  internal WordQuery(string queryText, string queryTerm)
  {
    text = queryText;
    term = queryTerm;
  }
  internal string GetText()
  {
    return text;
  }
  internal string GetTerm()
  {
    return term;
  }
  [System.Runtime.CompilerServices.SpecialName]
  internal override bool IsCompositeQuery()
  {
    return true;
  }
  [System.Runtime.CompilerServices.SpecialName]
  internal override GalnoRas.Search.QueryTree.TreeQueryType GetTreeQueryType()
  {
    return GalnoRas.Search.QueryTree.TreeQueryType.Word;
  }
  public override GalnoRas.Search.SearchQuery GetChild(int index)
  {
    return null;
  }
  public override string ToString()
  {
    return text;
  }
  /// <summary>
  /// After the base detach the text and term are cleared, so ToString then returns null.
  /// </summary>
  internal override void DetachParent()
  {
    base.DetachParent();
    text = null;
    term = null;
  }
  internal override void WriteTo(System.IO.Stream stream)
  {
    // The tree type tag comes first; the stream constructor starts after it, at the options.
    BinarySerializer.WriteVarInt((int)GetTreeQueryType(), stream);
    this.WriteOptions(stream);
    BinarySerializer.Write(text, stream);
    BinarySerializer.Write(term, stream);
  }
  internal override string FormatWith(SearchContext4 context)
  {
    return null;
  }
  /// <summary>
  /// True only when stop words are enabled in the index settings and the term itself is a stop
  /// word.
  /// </summary>
  internal override bool CanMatch(SearchContext4 context)
  {
    var stopWords = context.GetDictionaries().StopWordDictionary;
    if (context.GetIndexSettings().UseStopWords){
      if (stopWords.Contains(term)){
        return true;
      }
    }
    return false;
  }
  internal override SearchOperation CreateMatcher(SearchContext4 context)
  {
    // A cancelled context gets a basic searcher and no segment search at all.
    if (context.IsCancelled()){
      return CreateBasicSearcher(context);
    }
    SearchOptions options = context.GetSearchOptions();
    // Case-sensitive search skips every expansion and searches the term alone, passing the
    // original text alongside it.
    if (options.UseCaseSensitiveSearch){
      var operation = CreateSearcher(context);
      // The limit is checked before searching: once collected occurrences reach the maximum, the
      // query is only recorded as limit-exceeded and the unused operation is returned.
      if (context.GetMatches().OccurrenceCount < options.MaxTotalOccurrenceCount){
        var stopWords = context.GetDictionaries().StopWordDictionary;
        if (context.GetIndexSettings().UseStopWords){
          // Stop words are reported in the results but still searched.
          if (stopWords.Contains(term)){
            context.GetResults().AddStopWord(term);
          }
        }
        context.SearchSegments(term, text, operation, FieldName);
      }
      else{
          context.GetResults().AddLimitExceededQuery(ToString());
      }
      return operation;
    }
    return SearchWithExpansions(context);
  }
  /// <summary>
  /// Expansion stages run in a fixed order, and each one expands every word gathered by the stages
  /// before it; for example, a spelling correction of the term is then also looked up for
  /// homophones, synonyms and word forms.
  /// </summary>
  private SearchOperation SearchWithExpansions(SearchContext4 context)
  {
    var options = context.GetSearchOptions();
    var eventHub = context.GetEventHub();
    var operation = CreateSearcher(context);
    if (context.GetMatches().OccurrenceCount >= options.MaxTotalOccurrenceCount)
    {
      context.GetResults().AddLimitExceededQuery(ToString());
      return operation;
    }
    if (context.IsCancelled()){
      return operation;
    }
    var fieldName = FieldName;
    // Used as an ordered set in which the values are always false and only keys matter; indexer
    // assignment merges duplicates, while Add throws ArgumentNullException if term is null.
    var words = new Dictionary<string, bool>();
    words.Add(term, false);
    var queryOptions = ResolveOptions(context);
    if (queryOptions.KeyboardLayoutCorrector != null){
      if (queryOptions.KeyboardLayoutCorrector.Enabled){
        var dictionaries = context.GetDictionaries();
        // Keyboard-layout corrections are taken only for the original term, since it is the sole
        // word at this point.
        foreach (string current in dictionaries.GetKeyboardLayoutCorrector().GetCorrections(term)){
          words[current] = false;
        }
        var keys = words.Keys;
        string[] correctedWords = new string[keys.Count];
        keys.CopyTo(correctedWords, 0);
        // The event receives every word collected so far, including the original term.
        eventHub.RaiseSearchPhaseCompleted(GalnoRas.Search.Events.SearchPhase.KeyboardLayoutCorrection, correctedWords, text);
        if (context.IsCancelled())
        {
          var result = operation;
          return result;
        }
      }
    }
    var spellingOptions = queryOptions.SpellingCorrector;
    if (spellingOptions != null){
      // Spelling correction runs only when it is enabled and at least one mistake is allowed.
      if (spellingOptions.Enabled && spellingOptions.MaxMistakeCount > 0){
        var spellingCorrector = context.GetDictionaries().SpellingCorrector;
        var executor = context.GetIndexer();
        var suggesterPool = context.GetSegments();
        byte mistakeCount = spellingOptions.GetClampedMistakeCount();
        bool onlyBest = spellingOptions.OnlyBestResults;
        byte bestRange = spellingOptions.OnlyBestResultsRange;
        if (bestRange < 0){
          bestRange = 0;
        }
        bool transpositions = spellingOptions.ConsiderTranspositions;
        // Keys are copied to an array because adding corrections while enumerating words.Keys
        // would throw InvalidOperationException; the copy also keeps words added in this stage
        // from being corrected again in the same stage.
        var keys = words.Keys;
        string[] spellingInput = new string[words.Count];
        keys.CopyTo(spellingInput, 0);
        string[] spellingWords = spellingInput;
        for (int i = 0; i < spellingWords.Length; i++){
          if (context.IsCancelled()){
            var result = operation;
            return result;
          }
          string word = spellingWords[i];
          // Corrections for each word use the clamped mistake count, the best-results settings and
          // the transposition flag, with the indexer and segments supplied by the context.
          var corrections = spellingCorrector.FuzzySearch(word, mistakeCount, onlyBest, bestRange, transpositions, executor, suggesterPool);
          foreach (string key in corrections){
            words[key] = false;
          }
        }
        keys = words.Keys;
        string[] spellingResult = new string[keys.Count];
        keys.CopyTo(spellingResult, 0);
        eventHub.RaiseSearchPhaseCompleted(GalnoRas.Search.Events.SearchPhase.SpellingCorrection, spellingResult, text);
        if (context.IsCancelled())
        {
          var result = operation;
          return result;
        }
      }
    }
    if (queryOptions.UseHomophoneSearch){
      var keys = words.Keys;
      string[] homophoneInput = new string[words.Count];
      keys.CopyTo(homophoneInput, 0);
      string[] homophoneWords = homophoneInput;
      // As with spelling, the loop runs over a snapshot, so homophones found here are not
      // themselves expanded.
      for (int i = 0; i < homophoneWords.Length; i++){
        if (context.IsCancelled()){
          var result = operation;
          return result;
        }
        string word = homophoneWords[i];
        var homophones = context.GetDictionaries().HomophoneDictionary.GetHomophones(word);
        foreach (string homophone in homophones){
          words[homophone] = false;
        }
      }
      keys = words.Keys;
      string[] homophoneResult = new string[keys.Count];
      keys.CopyTo(homophoneResult, 0);
      eventHub.RaiseSearchPhaseCompleted(GalnoRas.Search.Events.SearchPhase.HomophoneSearch, homophoneResult, text);
      if (context.IsCancelled())
      {
        var result = operation;
        return result;
      }
    }
    if (queryOptions.UseSynonymSearch){
      var keys = words.Keys;
      string[] synonymInput = new string[words.Count];
      keys.CopyTo(synonymInput, 0);
      string[] synonymWords = synonymInput;
      // Snapshot iteration again, so synonyms of synonyms are not looked up within this stage.
      for (int i = 0; i < synonymWords.Length; i++){
        if (context.IsCancelled()){
          var result = operation;
          return result;
        }
        string word = synonymWords[i];
        var synonyms = context.GetDictionaries().SynonymDictionary.GetSynonyms(word);
        foreach (string synonym in synonyms){
          words[synonym] = false;
        }
      }
      keys = words.Keys;
      string[] synonymResult = new string[keys.Count];
      keys.CopyTo(synonymResult, 0);
      eventHub.RaiseSearchPhaseCompleted(GalnoRas.Search.Events.SearchPhase.SynonymSearch, synonymResult, text);
      if (context.IsCancelled())
      {
        var result = operation;
        return result;
      }
    }
    if (queryOptions.UseWordFormsSearch){
      var keys = words.Keys;
      string[] wordFormsInput = new string[words.Count];
      keys.CopyTo(wordFormsInput, 0);
      string[] wordFormsWords = wordFormsInput;
      // Word forms are gathered for every word from the earlier stages, including any homophones
      // and synonyms.
      for (int i = 0; i < wordFormsWords.Length; i++){
        if (context.IsCancelled()){
          var result = operation;
          return result;
        }
        string word = wordFormsWords[i];
        var wordForms = context.GetDictionaries().WordFormsProvider.GetWordForms(word);
        foreach (string wordForm in wordForms){
          words[wordForm] = false;
        }
      }
      keys = words.Keys;
      string[] wordFormsResult = new string[keys.Count];
      keys.CopyTo(wordFormsResult, 0);
      eventHub.RaiseSearchPhaseCompleted(GalnoRas.Search.Events.SearchPhase.WordFormsSearch, wordFormsResult, text);
      if (context.IsCancelled())
      {
        var result = operation;
        return result;
      }
    }
    var fuzzyOptions = queryOptions.FuzzySearch;
    if (fuzzyOptions != null){
      if (fuzzyOptions.Enabled){
        // Fuzzy matching runs last among the expansions, so it sees every word added above.
        AddFuzzyMatches(context, fuzzyOptions, words);
        var keys = words.Keys;
        string[] fuzzyResult = new string[keys.Count];
        keys.CopyTo(fuzzyResult, 0);
        eventHub.RaiseSearchPhaseCompleted(GalnoRas.Search.Events.SearchPhase.FuzzySearch, fuzzyResult, text);
        if (context.IsCancelled())
        {
          var result = operation;
          return result;
        }
      }
    }
    // Every collected word is searched with itself as both term and text, unlike the
    // case-sensitive path; stop words are reported but not skipped.
    var stopWordDictionary = context.GetDictionaries().StopWordDictionary;
    foreach (string word in words.Keys){
      if (context.IsCancelled()){
        var result = operation;
        return result;
      }
      if (context.GetIndexSettings().UseStopWords && stopWordDictionary.Contains(word)){
        context.GetResults().AddStopWord(word);
      }
      context.SearchSegments(word, word, operation, fieldName);
    }
    return operation;
  }
  /// <summary>
  /// Looks up each word of a snapshot in the index's word trie, with a mistake limit that depends
  /// on that word's length, and merges the matches into the set. On cancellation it returns
  /// silently with whatever matches were already merged, and the caller still raises the fuzzy
  /// phase event before stopping.
  /// </summary>
  private void AddFuzzyMatches(SearchContext4 context, FuzzySearchOptions options, Dictionary<string, bool> words)
  {
    bool onlyBest = options.OnlyBestResults;
    byte bestRange = options.OnlyBestResultsRange;
    if (bestRange < 0){
      bestRange = 0;
    }
    bool transpositions = options.ConsiderTranspositions;
    var executor = context.GetIndexer();
    var suggesterPool = context.GetSegments();
    var keys = words.Keys;
    string[] snapshot = new string[words.Count];
    keys.CopyTo(snapshot, 0);
    var trie = context.GetIndexLookup().GetWordTrie();
    for (int i = 0; i < snapshot.Length; i++){
      if (context.IsCancelled()){
        return;
      }
      var word = snapshot[i];
      // GetMistakeLimit takes only the word length, so longer words can get a different mistake
      // limit.
      byte mistakeLimit = options.GetMistakeLimit(word.Length);
      var matches = trie.Search(word, mistakeLimit, onlyBest, bestRange, transpositions, executor, suggesterPool);
      foreach (string key in matches){
        words[key] = false;
      }
    }
  }
}
