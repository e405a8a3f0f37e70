using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using System.Collections.Generic;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Represents search options for QRCode.
    /// </summary>
    public abstract class SearchQRCodeOptions : SearchOptions
    {
        #region Private Variables. 
        QRCodeType encodeType;
        string text;
        TextMatchType matchType;
        IDataEncryption dataEncryption;
        #endregion

        #region Constructor

        /// <summary>
        /// Create new instance of SearchQRCode class. DocumentPageNumber setted to 1.
        /// </summary>
        protected SearchQRCodeOptions()
        {
            this.Initialize();
        }

        /// <summary>
        /// Create new instance of SearchQRCode class.
        /// </summary>
        /// <param name="encodeType">QRCode type.</param>
        protected SearchQRCodeOptions(QRCodeType encodeType)
        {
            // Initialize runs first so the encode type set next is not reset to null.
            this.Initialize();
            this.EncodeType = encodeType;
        }

        /// <summary>
        /// Create new instance of SearchQRCode class.
        /// </summary>
        /// <param name="encodeType">QRCode type.</param>
        /// <param name="text">Text for search.</param>
        protected SearchQRCodeOptions(QRCodeType encodeType, string text)
        {
            // Both values are set after Initialize so its empty defaults do not replace them.
            this.Initialize();
            this.EncodeType = encodeType;
            this.Text = text;
        }
        #endregion

        #region Public Properties.

        /// <summary>
        /// Gets or sets the QRCode type for search.
        /// </summary>
        public QRCodeType EncodeType
        {
            get { return encodeType; }
            set { encodeType = value; }
        }

        /// <summary>
        /// Gets or sets Search QRCode text.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets or sets search type.
        /// </summary>
        public TextMatchType MatchType
        {
            get { return matchType; }
            set { matchType = value; }
        }

        /// <summary>
        /// Gets or sets Zip encryption file for extra security.
        /// </summary>
        public IDataEncryption DataEncryption
        {
            get { return dataEncryption; }
            set { dataEncryption = value; }
        }
        #endregion

        /// <summary>
        /// Initialize default resources.
        /// </summary>
        private void Initialize()
        {
            this.DocumentPageNumber = 1;
            // The QR tag files these options under the QR group in SearchOptionsCollection.
            this.SetSearchType(SearchType.QRCode);

            this.Text = string.Empty;
            // MatchType is not set here, so it keeps the enum's zero value unless a caller sets
            // it.
            this.EncodeType = null;
        }

        /// <summary>
        /// Determines the pages to search.
        /// </summary>
        internal override List<int> GetMatchingPages(int numberOfPages)
        {
            // Pages are resolved from SearchAllPages, PagesSetup and DocumentPageNumber for a
            // document of numberOfPages pages.
            return PageNumberResolver.ResolvePages(this.SearchAllPages, this.PagesSetup, this.DocumentPageNumber, numberOfPages);
        }

        /// <summary>
        /// Builds the QR code search parameters.
        /// </summary>
        /// <returns></returns>
        internal SearchSettings BuildQRSearchParameters()
        {
            var settings = new SearchSettings();
            settings.SearchText(this.Text);
            settings.DecodeTypes(BarcodeHelper.ToQRDecodeTypes(EncodeType));
            settings.TextMatchType(this.MatchType);
            settings.SearchOptions(this);

            // The page finder is bound to this instance, so page settings changed later still
            // apply when it runs.
            settings.BarcodeSettings(new PageFinder(this.GetMatchingPages));
            // Unlike barcode search, the configured DataEncryption is passed on to the search,
            // even when it is null.
            settings.DataEncryption(this.DataEncryption);

            return settings;
        }
    }
}
