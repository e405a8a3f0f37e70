using GalnoRas.Signature.Domain;
using System.Collections.Generic;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Represents options for searching barcode.
    /// </summary>
    public abstract class SearchBarcodeOptions : SearchOptions
    {
        #region Private Variables. 
        BarcodeType encodeType;
        string text;
        TextMatchType matchType;
        #endregion

        #region Constructor

        /// <summary>
        /// Initialize BarcodeSearch default. Sets DocumentPageNumber value to equal 1.
        /// </summary>
        protected SearchBarcodeOptions()
        {
            // Initialize must run before any constructor assigns values, since it overwrites Text
            // and EncodeType.
            this.Initialize();
        }

        /// <summary>
        /// Initialize BarcodeSearch instance with encode type to search.
        /// <para>Used <see cref="GalnoRas.Signature.Domain.BarcodeType" />.</para>
        /// </summary>
        /// <param name="encodeType">Encode type to search.</param>
        protected SearchBarcodeOptions(BarcodeType encodeType)
        {
            // This is set after Initialize, which would otherwise reset it to null.
            this.Initialize();
            this.EncodeType = encodeType;
        }

        /// <summary>
        /// Initialize barcode options with encode type and text to search.
        /// <para>Used <see cref="GalnoRas.Signature.Domain.BarcodeType" />.</para>
        /// </summary>
        protected SearchBarcodeOptions(BarcodeType encodeType, string text)
        {
            // Both values are set after Initialize so its empty defaults do not replace them.
            this.Initialize();
            this.EncodeType = encodeType;
            this.Text = text;
        }

        #endregion

        #region Public Properties.

        /// <summary>
        /// Gets or sets the barcode format to search
        /// <code> Example: <c>this.EncodeType = BarcodeType.Code128</c></code>
        /// </summary>
        public BarcodeType EncodeType
        {
            get { return this.encodeType; }
            set { this.encodeType = value; }
        }

        /// <summary>
        /// Gets or set the barcode text to search.
        /// <example><c>Example: this.Text = "Sample text";</c></example>
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets or sets the search match type.
        /// <example><c>MatchType = TextMatchType.Exact;</c> - Default</example>
        /// </summary>
        public TextMatchType MatchType
        {
            get { return matchType; }
            set { matchType = value; }
        }
        #endregion

        /// <summary>
        /// Initialize resource to default.
        /// </summary>
        private void Initialize()
        {
            this.DocumentPageNumber = 1;
            // The search type tag decides which group SearchOptionsCollection files these options
            // under.
            this.SetSearchType(SearchType.Barcode);

            this.Text = string.Empty;
            // No barcode format is selected until a constructor or caller sets one.
            this.EncodeType = null;

            this.MatchType = TextMatchType.Exact;
        }

        /// <summary>
        /// Determines the pages to search.
        /// </summary>
        /// <param name="numberOfPages"></param>
        /// <returns></returns>
        internal override List<int> GetMatchingPages(int numberOfPages)
        {
            // Pages are resolved from SearchAllPages, PagesSetup and DocumentPageNumber for a
            // document of numberOfPages pages.
            return PageNumberResolver.ResolvePages(this.SearchAllPages, this.PagesSetup, this.DocumentPageNumber, numberOfPages);
        }

        /// <summary>
        /// Builds the barcode search parameters.
        /// </summary>
        /// <returns></returns>
        internal SearchSettings BuildBarcodeSearchParameters()
        {
            var settings = new SearchSettings();
            settings.SearchText(this.Text);
            settings.DecodeTypes(BarcodeHelper.ToDecodeTypes(EncodeType));
            settings.TextMatchType(this.MatchType);
            settings.SearchOptions(this);

            // The page finder is bound to this instance, so page settings changed later still
            // apply when it runs.
            settings.BarcodeSettings(new PageFinder(this.GetMatchingPages));
            // Barcode search never passes an encryption. Only QR search forwards DataEncryption.
            settings.DataEncryption(null);

            return settings;
        }
    }
}
