using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Specifies configuration options for finding texts in a document.
    /// </summary>
    public sealed class SearchOptions
    {
        /// <summary>
        /// Each flag starts as false until a constructor assigns it.
        /// </summary>
        private bool matchCase;
        private bool matchWholeWord;
        private bool useRegularExpression;
        private bool searchByPages;
        /// <summary>
        /// Filled in by every constructor: -1 unless the page-limited overload supplies a value.
        /// </summary>
        private int maxPageIndex;
        private HighlightOptions leftHighlightOptions;
        private HighlightOptions rightHighlightOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions"/> class.
        /// </summary>
        /// <param name="matchCase">Specifies whether the operation is case sensitive.</param>
        /// <param name="matchWholeWord">Specifies whether text search will be performed by a whole word.</param>
        /// <param name="useRegularExpression">Specifies whether a text is a regular expression.</param>
        /// <param name="searchByPages">Specifies whether a text is search by pages.</param>
        /// <param name="leftHighlightOptions">The options used to define format of the left-hand side text within the result fragment.</param>
        /// <param name="rightHighlightOptions">The options used to define format of the right-hand side text within the result fragment.</param>
        /// <seealso cref="Options.HighlightOptions" />
        public SearchOptions(bool matchCase, bool matchWholeWord, bool useRegularExpression, bool searchByPages, HighlightOptions leftHighlightOptions, HighlightOptions rightHighlightOptions)
        {
            MatchCase = matchCase;
            MatchWholeWord = matchWholeWord;
            UseRegularExpression = useRegularExpression;
            SearchByPages = searchByPages;
            LeftHighlightOptions = leftHighlightOptions;
            RightHighlightOptions = rightHighlightOptions;
            // MaxPageIndex is set after the other properties, so -1 is the value this overload and
            // the page-less overload pass on; the page-limited overload overwrites it afterwards.
            MaxPageIndex = -1;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions"/> class with search by page sets to True.
        /// </summary>
        /// <param name="matchCase">Specifies whether the operation is case sensitive.</param>
        /// <param name="matchWholeWord">Specifies whether text search will be performed by a whole word.</param>
        /// <param name="useRegularExpression">Specifies whether a text is a regular expression.</param>
        /// <param name="maxPageIndex">The maximum number of page for searching.</param>
        /// <param name="leftHighlightOptions">The options used to define format of the left-hand side text within the result fragment.</param>
        /// <param name="rightHighlightOptions">The options used to define format of the right-hand side text within the result fragment.</param>
        /// <seealso cref="Options.HighlightOptions" />
        public SearchOptions(bool matchCase, bool matchWholeWord, bool useRegularExpression, int maxPageIndex, HighlightOptions leftHighlightOptions, HighlightOptions rightHighlightOptions)
            : this(matchCase, matchWholeWord, useRegularExpression, true, leftHighlightOptions, rightHighlightOptions)
        {
            // Runs after the chained constructor has set -1, so the caller's page limit replaces
            // it; searchByPages is already true from the chained call.
            MaxPageIndex = maxPageIndex;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions"/> class.
        /// </summary>
        /// <param name="matchCase">Specifies whether the operation is case sensitive.</param>
        /// <param name="matchWholeWord">Specifies whether text search will be performed by a whole word.</param>
        /// <param name="useRegularExpression">Specifies whether a text is a regular expression.</param>
        /// <param name="leftHighlightOptions">The options used to define format of the left-hand side text within the result fragment.</param>
        /// <param name="rightHighlightOptions">The options used to define format of the right-hand side text within the result fragment.</param>
        /// <seealso cref="Options.HighlightOptions" />
        public SearchOptions(bool matchCase, bool matchWholeWord, bool useRegularExpression, HighlightOptions leftHighlightOptions, HighlightOptions rightHighlightOptions)
            : this(matchCase, matchWholeWord, useRegularExpression, false, leftHighlightOptions, rightHighlightOptions)
        {
            // These assignments repeat what the chained constructor has already done with the same
            // arguments; SearchByPages stays false and MaxPageIndex stays -1.
            MatchCase = matchCase;
            MatchWholeWord = matchWholeWord;
            UseRegularExpression = useRegularExpression;
            LeftHighlightOptions = leftHighlightOptions;
            RightHighlightOptions = rightHighlightOptions;
        }

        /// <summary>
        /// Copies the current property values at call time, so later changes to this instance do
        /// not reach an ExtractionOptions2 that has already been built.
        /// </summary>
        internal ExtractionOptions2 ToSearchSettings()
        {
            // Argument order follows the ExtractionOptions2 constructor; swapping two adjacent
            // bool arguments would still compile, so keep it in step with that signature.
            return new ExtractionOptions2(
                MatchCase,
                MatchWholeWord,
                UseRegularExpression,
                SearchByPages,
                MaxPageIndex,
                LeftHighlightOptions == null ? null : LeftHighlightOptions.ToInternalOptions(),
                RightHighlightOptions == null ? null : RightHighlightOptions.ToInternalOptions());
        }

        /// <summary>
        /// Specifies whether the operation is case sensitive.
        /// </summary>
        public bool MatchCase
        {
            get { return matchCase; }
            set { matchCase = value; }
        }
        /// <summary>
        /// Specifies whether text search will be performed by a whole word.
        /// </summary>
        public bool MatchWholeWord
        {
            get { return matchWholeWord; }
            set { matchWholeWord = value; }
        }
        /// <summary>
        /// Specifies whether a text is a regular expression.
        /// </summary>
        public bool UseRegularExpression
        {
            get { return useRegularExpression; }
            set { useRegularExpression = value; }
        }
        /// <summary>
        /// Specifies whether a text is search by pages.
        /// </summary>
        public bool SearchByPages
        {
            // Can be switched after construction, independent of MaxPageIndex, so a true value may
            // be paired with -1.
            get { return searchByPages; }
            set { searchByPages = value; }
        }
        /// <summary>
        /// The maximum number of page in output.
        /// </summary>
        public int MaxPageIndex
        {
            // The setter does no range check, so any int, including negatives, reaches
            // ToSearchSettings unchanged.
            get { return maxPageIndex; }
            set { maxPageIndex = value; }
        }
        /// <summary>
        /// Gets or sets the options used to define format of the left-hand side text within the result fragment.
        /// </summary>
        /// <seealso cref="Options.HighlightOptions" />
        public HighlightOptions LeftHighlightOptions
        {
            get { return leftHighlightOptions; }
            set { leftHighlightOptions = value; }
        }
        /// <summary>
        /// Gets or sets the options used to define format of the right-hand side text within the result fragment.
        /// </summary>
        /// <seealso cref="Options.HighlightOptions" />
        public HighlightOptions RightHighlightOptions
        {
            get { return rightHighlightOptions; }
            set { rightHighlightOptions = value; }
        }
    }
}
