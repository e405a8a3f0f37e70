namespace GalnoRas.Search.Options
{
    using System.Collections.Generic;
    using System.IO;
    using GalnoRas.Search.Common;
    using GalnoRas.Search.Dictionaries;

    /// <summary>
    /// Represents options for the search method.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SearchOptions
    {
        private bool useSynonymSearch;

        private bool useHomophoneSearch;

        private bool useWordFormsSearch;

        private bool retrieveAttributes;

        private FuzzySearchOptions fuzzySearch;

        private SpellingCorrectorOptions spellingCorrector;

        private KeyboardLayoutCorrectorOptions keyboardLayoutCorrector;

        private bool useCaseSensitiveSearch;

        private int maxTotalOccurrenceCount;

        private int maxOccurrenceCountPerTerm;

        private DateFormatCollection dateFormats;

        private bool isChunkSearch;

        private ISearchDocumentFilter searchDocumentFilter;

        private Cancellation cancellation;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions"/> class.
        /// </summary>
        public SearchOptions()
        {
            // The homophone, word forms, case-sensitive, attribute and chunk flags keep their
            // default of false. SearchDocumentFilter and Cancellation start as null.
            this.UseSynonymSearch = false;
            this.SetFuzzySearch(new FuzzySearchOptions());
            this.SetSpellingCorrector(new SpellingCorrectorOptions());
            this.SetKeyboardLayoutCorrector(new KeyboardLayoutCorrectorOptions());
            // The default limits allow 500000 occurrences in total and 100000 per term in one
            // file.
            this.MaxTotalOccurrenceCount = 500000;
            this.MaxOccurrenceCountPerTerm = 100000;
            var dateFormatsList = new List<DateFormat>();
            // The three default formats are day.month.year with a dot, month/day/year with a
            // slash, and year-month-day with a hyphen. All use a two-digit day and month and a
            // four-digit year.
            dateFormatsList.Add(new DateFormat(new DateFormatElement[] { DateFormatElement.DayOfMonthTwoDigits, DateFormatElement.DateSeparator, DateFormatElement.MonthTwoDigits, DateFormatElement.DateSeparator, DateFormatElement.YearFourDigits }, "."));
            dateFormatsList.Add(new DateFormat(new DateFormatElement[] { DateFormatElement.MonthTwoDigits, DateFormatElement.DateSeparator, DateFormatElement.DayOfMonthTwoDigits, DateFormatElement.DateSeparator, DateFormatElement.YearFourDigits }, "/"));
            dateFormatsList.Add(new DateFormat(new DateFormatElement[] { DateFormatElement.YearFourDigits, DateFormatElement.DateSeparator, DateFormatElement.MonthTwoDigits, DateFormatElement.DateSeparator, DateFormatElement.DayOfMonthTwoDigits }, "-"));
            this.SetDateFormats(new DateFormatCollection(dateFormatsList));
        }

        /// <summary>
        /// Fields are read in exactly the order WriteTo writes them. The stream has no field
        /// markers, so any reordering shifts every later field. Cancellation is not stored and
        /// stays null after loading.
        /// </summary>
        internal SearchOptions(System.IO.Stream stream)
        {
            this.UseSynonymSearch = BinarySerializer.ReadBool(stream);
            this.UseHomophoneSearch = BinarySerializer.ReadBool(stream);
            this.UseWordFormsSearch = BinarySerializer.ReadBool(stream);
            this.RetrieveAttributes = BinarySerializer.ReadBool(stream);
            // Each nested options object reads its own fields from the current stream position.
            // Their formats must not change size independently of this order.
            this.SetFuzzySearch(new FuzzySearchOptions(stream));
            this.SetSpellingCorrector(new SpellingCorrectorOptions(stream));
            this.SetKeyboardLayoutCorrector(new KeyboardLayoutCorrectorOptions(stream));
            this.UseCaseSensitiveSearch = BinarySerializer.ReadBool(stream);
            this.MaxTotalOccurrenceCount = BinarySerializer.ReadVarInt(stream);
            this.MaxOccurrenceCountPerTerm = BinarySerializer.ReadVarInt(stream);
            this.SetDateFormats(DateFormatCollection.Load(stream));
            this.IsChunkSearch = BinarySerializer.ReadBool(stream);
            // A presence flag precedes the filter. When it is false, no filter bytes follow and
            // SearchDocumentFilter stays null.
            var isSearchDocumentFilter = BinarySerializer.ReadBool(stream);
            if (isSearchDocumentFilter)
            {
                this.SearchDocumentFilter = (ISearchDocumentFilter)DocumentFilter.Load(stream);
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether synonym search is turned on.
        /// </summary>
        /// <remarks>
        /// Synonym dictionary is used to add additional results to the search result. Synonym dictionary must be defined in index source.
        /// </remarks>
        public bool UseSynonymSearch
        {
            get { return this.useSynonymSearch; }
            set { this.useSynonymSearch = value; }
        }

        /// <summary>
        /// Gets or sets value indicating whether homophone search is turned on.
        /// </summary>
        /// <remarks>
        /// Homophone dictionary is used to add additional results to the search result. Homophone dictionary must be
        /// defined in index source.
        /// </remarks>
        public bool UseHomophoneSearch
        {
            get { return this.useHomophoneSearch; }
            set { this.useHomophoneSearch = value; }
        }

        /// <summary>
        /// Gets or sets value indicating whether word forms search is turned on.
        /// </summary>
        public bool UseWordFormsSearch
        {
            get { return this.useWordFormsSearch; }
            set { this.useWordFormsSearch = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether attributes should be retrieved from document source.
        /// </summary>
        public bool RetrieveAttributes
        {
            get { return this.retrieveAttributes; }
            set { this.retrieveAttributes = value; }
        }

        /// <summary>
        /// Gets the fuzzy search options.
        /// </summary>
        /// <remarks>
        /// Represents options for fuzzy search.
        /// </remarks>
        public FuzzySearchOptions FuzzySearch
        {
            get { return this.fuzzySearch; }
        }

        internal void SetFuzzySearch(FuzzySearchOptions value)
        {
            this.fuzzySearch = value;
        }

        /// <summary>
        /// Gets the spelling corrector options.
        /// </summary>
        /// <remarks>
        /// Represents options for spelling corrector.
        /// </remarks>
        public SpellingCorrectorOptions SpellingCorrector
        {
            get { return this.spellingCorrector; }
        }

        internal void SetSpellingCorrector(SpellingCorrectorOptions value)
        {
            this.spellingCorrector = value;
        }

        /// <summary>
        /// Gets the keyboard layout corrector options.
        /// </summary>
        /// <remarks>
        /// Represents options for keyboard layout corrector.
        /// </remarks>
        public KeyboardLayoutCorrectorOptions KeyboardLayoutCorrector
        {
            get { return this.keyboardLayoutCorrector; }
        }

        internal void SetKeyboardLayoutCorrector(KeyboardLayoutCorrectorOptions value)
        {
            this.keyboardLayoutCorrector = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether search is case sensitive.
        /// </summary>
        public bool UseCaseSensitiveSearch
        {
            get { return this.useCaseSensitiveSearch; }
            set { this.useCaseSensitiveSearch = value; }
        }

        /// <summary>
        /// Gets or sets the maximum occurrence count for all found files.
        /// </summary>
        public int MaxTotalOccurrenceCount
        {
            get { return this.maxTotalOccurrenceCount; }
            set { this.maxTotalOccurrenceCount = value; }
        }

        /// <summary>
        /// Gets or sets the maximum occurrence count for one file per term.
        /// </summary>
        public int MaxOccurrenceCountPerTerm
        {
            get { return this.maxOccurrenceCountPerTerm; }
            set { this.maxOccurrenceCountPerTerm = value; }
        }

        /// <summary>
        /// Gets a collection of date formats that can be used to recognize dates in documents.
        /// </summary>
        public DateFormatCollection DateFormats
        {
            get { return this.dateFormats; }
        }

        internal void SetDateFormats(DateFormatCollection value)
        {
            this.dateFormats = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether search results are retrieved by chunks.
        /// </summary>
        public bool IsChunkSearch
        {
            get { return this.isChunkSearch; }
            set { this.isChunkSearch = value; }
        }

        /// <summary>
        /// Gets or sets a document filter to apply it for each search action.
        /// </summary>
        public ISearchDocumentFilter SearchDocumentFilter
        {
            get { return this.searchDocumentFilter; }
            set { this.searchDocumentFilter = value; }
        }

        /// <summary>
        /// Gets or sets a cancellation token to cancel search process.
        /// </summary>
        public Cancellation Cancellation
        {
            get { return this.cancellation; }
            set { this.cancellation = value; }
        }

        internal DocumentFilter GetDocumentFilter()
        {
            // Returns null when no filter is set. Throws InvalidCastException if the filter does
            // not derive from DocumentFilter.
            return (DocumentFilter)this.SearchDocumentFilter;
        }

        /// <summary>
        /// Returns null when the options are valid. Otherwise it returns the message of the first
        /// failed rule, so only one problem is reported per call.
        /// </summary>
        internal string GetValidationError(DictionaryRepository dictionaryRepository)
        {
            // Case-sensitive search excludes fuzzy search, all dictionary-based expansions and
            // both correctors. The first one found enabled decides the message.
            if (this.UseCaseSensitiveSearch)
            {
                if (this.FuzzySearch.Enabled)
                    return "Case-sensitive search is not supported together with fuzzy search.";

                if (this.UseSynonymSearch)
                    return "Case-sensitive search is not supported together with synonym search.";

                if (this.UseHomophoneSearch)
                    return "Case-sensitive search is not supported together with homophone search.";

                if (this.UseWordFormsSearch)
                    return "Case-sensitive search is not supported together with word forms search.";

                if (this.SpellingCorrector.Enabled)
                    return "Case-sensitive search is not supported together with spelling corrector turned on.";

                if (this.KeyboardLayoutCorrector.Enabled)
                    return "Case-sensitive search is not supported together with keyboard layout corrector turned on.";
            }

            // The repository is dereferenced only when synonym or homophone search is on. With
            // both off, a null repository is not touched.
            if (this.UseSynonymSearch && dictionaryRepository.SynonymDictionary.Count == 0)
                return "Synonym search can not return additional records because synonym list is empty in index.";

            if (this.UseHomophoneSearch && dictionaryRepository.HomophoneDictionary.Count == 0)
                return "Homophone search can not return additional records because homophone list is empty in index.";

            // WriteTo calls Save on this collection unconditionally, so a null collection must be
            // rejected here.
            if (this.DateFormats == null)
                return "Date formats can not be null.";

            // A single null entry makes the whole collection invalid.
            foreach (var dateFormat in this.DateFormats)
            {
                if (dateFormat == null)
                    return "Date formats can not be null.";
            }

            return null;
        }

        internal byte[] ToBytes()
        {
            using (var stream = new MemoryStream())
            {
                this.WriteTo(stream);
                // ToArray returns a copy, so the bytes stay valid after the stream is disposed.
                return stream.ToArray();
            }
        }

        internal void WriteTo(System.IO.Stream stream)
        {
            // This order defines the binary format and must match the stream constructor field for
            // field.
            BinarySerializer.Write(this.UseSynonymSearch, stream);
            BinarySerializer.Write(this.UseHomophoneSearch, stream);
            BinarySerializer.Write(this.UseWordFormsSearch, stream);
            BinarySerializer.Write(this.RetrieveAttributes, stream);
            this.FuzzySearch.Serialize(stream);
            this.SpellingCorrector.WriteTo(stream);
            this.KeyboardLayoutCorrector.Serialize(stream);
            BinarySerializer.Write(this.UseCaseSensitiveSearch, stream);
            BinarySerializer.WriteVarInt(this.MaxTotalOccurrenceCount, stream);
            BinarySerializer.WriteVarInt(this.MaxOccurrenceCountPerTerm, stream);
            this.DateFormats.Save(stream);
            BinarySerializer.Write(this.IsChunkSearch, stream);
            var searchDocumentFilter = this.SearchDocumentFilter;
            // Only a flag is written when there is no filter. The reader relies on it to skip
            // filter loading.
            if (searchDocumentFilter == null)
            {
                BinarySerializer.Write(false, stream);
            }
            else
            {
                BinarySerializer.Write(true, stream);
                ((DocumentFilter)searchDocumentFilter).Save(stream);
            }
        }

        /// <summary>
        /// Reading starts at the beginning of the array. Bytes after the last field are left
        /// unread.
        /// </summary>
        internal static SearchOptions FromBytes(byte[] array)
        {
            using (var stream = new MemoryStream(array))
            {
                return new SearchOptions(stream);
            }
        }
    }
}
