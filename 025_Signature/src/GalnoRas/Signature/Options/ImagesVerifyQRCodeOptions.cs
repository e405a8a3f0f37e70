using System.Collections.Generic;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides options to work with images.
    /// </summary>
    public class ImagesVerifyQRCodeOptions : VerifyQRCodeOptions
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesVerifyQRCodeOptions"/> class.
        /// </summary>
        public ImagesVerifyQRCodeOptions()
        {
            // Text starts as an empty string rather than null.
            Text = string.Empty;            
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesVerifyQRCodeOptions"/> class.
        /// </summary>
        /// <param name="text">Barcode text.</param>
        public ImagesVerifyQRCodeOptions(string text)
        {
            // The text is stored exactly as given, including null.
            Text = text;            
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesVerifyQRCodeOptions"/> class.
        /// </summary>
        /// <param name="text">Barcode text.</param>
        /// <param name="encodeType">Encoding type for barcode details.</param>
        public ImagesVerifyQRCodeOptions(string text, QRCodeType encodeType)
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
        public int DocumentPageNumber { get; set; }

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
            // The resolver applies VerifyAllPages, PagesSetup and DocumentPageNumber against the
            // real page count.
            return PageNumberResolver.ResolvePages(VerifyAllPages, PagesSetup, DocumentPageNumber, documentPagesCount);
        }

        #endregion
    }
}
