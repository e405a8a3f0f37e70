using System.Collections.Generic;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides options to work with images.
    /// </summary>
    public class ImagesVerifyBarcodeOptions : VerifyBarcodeOptions
    {
        /// <summary>
        /// Nullable so a page number can be left unset. Init still sets it to 1.
        /// </summary>
        private int? _documentPageNumber;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesVerifyBarcodeOptions"/> class.
        /// </summary>
        public ImagesVerifyBarcodeOptions()
        {
            // Text starts as an empty string rather than null.
            Text = string.Empty;            
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesVerifyBarcodeOptions"/> class.
        /// </summary>
        /// <param name="text">Barcode text.</param>
        public ImagesVerifyBarcodeOptions(string text)
        {
            // The text is stored exactly as given, including null.
            Text = text;            
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesVerifyBarcodeOptions"/> class.
        /// </summary>
        /// <param name="text">Barcode text.</param>
        /// <param name="encodeType">Encoding type for barcode details.</param>
        public ImagesVerifyBarcodeOptions(string text, BarcodeType encodeType)
        {
            Text = text;
            EncodeType = encodeType;
            // Init runs last, so the page settings are always reset to page 1 after Text and
            // EncodeType are set.
            Init();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets document page number to verify. Starts from 1.
        /// </summary>
        public override int? DocumentPageNumber
        {
            get { return _documentPageNumber; }
            set { _documentPageNumber = value; }
        }

        /// <summary>
        /// Gets or sets pages setup to verify document.
        /// </summary>
        public PagesSetup PagesSetup { get; set; }

        /// <summary>
        /// Gets or sets value indicates whether need to verify all document pages.
        /// </summary>
        public bool VerifyAllPages { get; set; }

        private void Init()
        {            
            DocumentPageNumber = 1;
            PagesSetup = new PagesSetup();
            VerifyAllPages = false;
        }

        internal override List<int> GetPageNumbers(int documentPagesCount)
        {
            // The nullable page number is passed as is, so a null value reaches the resolver
            // unchanged.
            return PageNumberResolver.ResolvePages(VerifyAllPages, PagesSetup, DocumentPageNumber, documentPagesCount);
        }

        #endregion
    }
}
