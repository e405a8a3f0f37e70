using System.Collections.Generic;
using System.Text;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Base object for options.
    /// </summary>
    public abstract class VerifyBarcodeOptions : VerifyTextOptions
    {
        private BarcodeType _encodeType;
        private TextMatchType _matchType;

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyBarcodeOptions" /> class.
        /// </summary>
        protected VerifyBarcodeOptions()
            : base(VerificationType.Barcode)
        {
            // Derived constructors that set Text run after this one, so their values win.
            Text = string.Empty;
            // Null leaves the barcode type unset. Validate only checks the type when one is given.
            EncodeType = null;
            MatchType = TextMatchType.Exact;
        }

        /// <summary>
        /// Gets or sets the type of the encode.
        /// </summary>
        /// <value>
        /// The type of the encode.
        /// </value>
        public BarcodeType EncodeType
        {
            get { return _encodeType; }
            set { _encodeType = value; }
        }

        /// <summary>
        /// Gets or sets the type of the match.
        /// </summary>
        /// <value>
        /// The type of the match.
        /// </value>
        public TextMatchType MatchType
        {
            get { return _matchType; }
            set { _matchType = value; }
        }

        #region internal voids

        internal override List<int> GetPageNumbers(int documentPagesCount)
        {
            bool verifyAllPages = this.VerifyAllPages;

            // Falls back to all pages only when VerifyAllPages is false, HasPagesSetup is false
            // and no page number is set. SlidesVerifyBarcodeOptions leaves DocumentPageNumber
            // null, so by default it checks every page.
            if (!verifyAllPages && !this.HasPagesSetup())
            {
                if (!this.DocumentPageNumber.HasValue)
                {
                    verifyAllPages = true;
                }
            }

            return PageNumberResolver.ResolvePages(verifyAllPages, this.PagesSetup, this.DocumentPageNumber, documentPagesCount);
        }

        internal override void Validate()
        {
            base.Validate();

            // Null or empty Text is rejected, including the empty value every constructor starts
            // with.
            if (string.IsNullOrEmpty(Text))
                SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029199685), new object[0]);

            // A set barcode type whose decode type is None cannot be recognised, so it is
            // rejected.
            if (EncodeType != null && EncodeType.GetDecodeType() == Aspose.BarCode.BarCodeRecognition.DecodeType.None)
                SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029199679), new object[0]);
        }
        #endregion
    }
}
