using System;
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

/// <summary>
/// Text source search results enumerator.
/// </summary>
internal sealed class SearchResultEnumerator : IEnumerator<SearchResult>
{
    private readonly ITextExtractor textSource;
    private readonly string keyword;
    private readonly SearchOptions options;
    private readonly IntRangeEnumerator pageIterator;
    private readonly bool isSearchByPages;
    private string currentFormattedText;
    private SearchResult currentResult;
    private IEnumerator<TextSpan> choiceIterator;

    /// <summary>
    /// Text source search result enumerable.
    /// </summary>
    public sealed class SearchResultEnumerable : IEnumerable<SearchResult>
    {
        private readonly ITextExtractor textSource;
        private readonly string keyword;
        private readonly SearchOptions options;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchResultEnumerable"/> class.
        /// </summary>
        /// <param name="textSource">Text source.</param>
        /// <param name="keyword">Search keyword.</param>
        /// <param name="options">Search options or null.</param>
        public SearchResultEnumerable(ITextExtractor textSource, string keyword, SearchOptions options)
        {
            this.textSource = textSource;
            this.keyword = keyword;
            this.options = options;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        public IEnumerator<SearchResult> GetEnumerator()
        {
            // Each enumeration gets a new enumerator, so argument checks run when enumeration
            // starts, not when this enumerable is built.
            return new SearchResultEnumerator(this.textSource, this.keyword, this.options);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SearchResultEnumerator"/> class.
    /// </summary>
    /// <param name="textSource">Text source.</param>
    /// <param name="keyword">Search keyword.</param>
    /// <param name="options">Search options or null.</param>
    public SearchResultEnumerator(ITextExtractor textSource, string keyword, SearchOptions options)
    {
        if (textSource == null)
        {
            throw new ArgumentNullException("textSource");
        }
        if (string.IsNullOrEmpty(keyword))
        {
            throw new ArgumentException("keyword");
        }
        this.textSource = textSource;
        this.keyword = keyword;
        // Null options fall back to defaults, so the reads of options below need no null check.
        this.options = options ?? new SearchOptions();
        this.choiceIterator = null;
        this.currentResult = null;
        this.currentFormattedText = null;
        int pageCount = this.textSource.GetPageCount();
        // Paged search ends at the last page index. For example, 5 pages give an end of 4.
        // Math.Max keeps the end at 0 when there are no pages, and non-paged search always ends at
        // 0.
        int pageIndex = this.options.SearchByPages ? Math.Max(0, pageCount - 1) : 0;
        // Result page numbers are reported only when the source actually has pages.
        this.isSearchByPages = pageCount > 0;
        this.pageIterator = new IntRangeEnumerator(0, pageIndex);
        // The iterator is primed so that Current is the first page before the first
        // GetChoiceIterator call.
        this.pageIterator.MoveNext();
    }

    /// <summary>
    /// Gets the current result of text source search result enumerator.
    /// </summary>
    public SearchResult Current
    {
        get { return this.currentResult; }
    }

    /// <summary>
    /// Gets the current search result.
    /// </summary>
    object IEnumerator.Current
    {
        get { return this.Current; }
    }

    /// <summary>
    /// Disposes the current object.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        this.Dispose(true);
    }

    /// <summary>
    /// Gets the next search result.
    /// True if exists next result, otherwise false.
    /// </summary>
    public bool MoveNext()
    {
        if (this.choiceIterator == null)
        {
            this.choiceIterator = this.GetChoiceIterator();
        }
        // A page with no text or no further hits moves on to the next page. Each page passed over
        // this way adds one stack frame.
        if (this.choiceIterator == null || !this.choiceIterator.MoveNext())
        {
            this.choiceIterator = null;
            if (!this.pageIterator.MoveNext())
            {
                return false;
            }
            else
            {
                // recursion!!!
                return this.MoveNext();
            }
        }
        // When a hit starts at 0, there is nothing to its left, so no left highlight is built.
        HighlightItem left = this.options.LeftHighlightOptions == null || this.choiceIterator.Current.Start() == 0 ? null : HighlightFinder.GetHighlight(this.currentFormattedText, this.choiceIterator.Current.Start(), false, this.options.LeftHighlightOptions);
        // When a hit ends at the end of the text, there is nothing to its right, so no right
        // highlight is built.
        HighlightItem right = this.options.RightHighlightOptions == null || this.choiceIterator.Current.End() == this.currentFormattedText.Length ? null : HighlightFinder.GetHighlight(this.currentFormattedText, this.choiceIterator.Current.End(), true, this.options.RightHighlightOptions);
        // The page number is reported only when paging was requested and the source has pages.
        int? pageNumber = this.isSearchByPages && this.options.SearchByPages ? this.pageIterator.Current : (int?)null;
        this.currentResult = new SearchResult(
            this.choiceIterator.Current.Start(),
            this.currentFormattedText.Substring(this.choiceIterator.Current.Start(), this.choiceIterator.Current.Length()),
            pageNumber,
            left,
            right);
        return true;
    }

    /// <summary>
    /// Resets the enumerator.
    /// </summary>
    public void Reset()
    {
        // The page position is kept, so the next MoveNext restarts from the first hit on the
        // current page.
        this.choiceIterator = null;
        this.currentResult = null;
    }

    /// <summary>
    /// Disposes the current object.
    /// </summary>
    /// <param name="disposing">True if resources shall be disposed; otherwise, False.</param>
    private void Dispose(bool disposing)
    {
        if (disposing && this.choiceIterator != null)
        {
            this.choiceIterator.Dispose();
            this.choiceIterator = null;
        }
    }

    /// <summary>
    /// Gets the choice iterator.
    /// </summary>
    /// <returns>Choice iterator.</returns>
    private IEnumerator<TextSpan> GetChoiceIterator()
    {
        // An end of 0 reads the whole text with a null page. This covers non-paged search and
        // sources with zero or one page.
        int? pageNumber = this.pageIterator.GetEnd() == 0 ? (int?)null : this.pageIterator.Current;
        this.currentFormattedText = this.textSource.GetCachedText(pageNumber);
        // Returning null here makes MoveNext skip this page.
        if (string.IsNullOrEmpty(this.currentFormattedText))
        {
            return null;
        }
        else
        {
            return this.options != null && this.options.UseRegularExpression ?
                (IEnumerator<TextSpan>)new TextSearchEnumerator(this.currentFormattedText, this.keyword, this.options) :
                (IEnumerator<TextSpan>)new TextSearchEnumerator2(this.currentFormattedText, this.keyword, this.options);
        }
    }
}
