using System;
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The common options for qr-code verification created from document
    /// </summary>
    public abstract class VerifyQRCodeOptions : VerifyTextOptions
    {
        private QRCodeType _encodeType;
        private TextMatchType _matchType;
        private IDataEncryption _dataEncryption;

        /// <summary>
        /// Text starts empty and Validate rejects empty Text, so a text must be set before
        /// validation passes. A null EncodeType accepts any qr-code type.
        /// </summary>
        protected VerifyQRCodeOptions()
            : base(VerificationType.QRCode)
        {
            Text = String.Empty;
            EncodeType = null; // Any
            MatchType = TextMatchType.Exact; // Default
        }

        /// <summary>
        /// Type of qr-code to verify with. Null - any type
        /// </summary>
        public QRCodeType EncodeType
        {
            get { return _encodeType; }
            set { _encodeType = value; }
        }

        /// <summary>
        /// Match type for Text comparison to search for
        /// </summary>
        public TextMatchType MatchType
        {
            get { return _matchType; }
            set { _matchType = value; }
        }

        /// <summary>
        /// Gets or sets the data encryption.
        /// </summary>
        /// <value>
        /// The data encryption.
        /// </value>
        public IDataEncryption DataEncryption
        {
            get { return _dataEncryption; }
            set { _dataEncryption = value; }
        }

        internal override void Validate()
        {
            base.Validate();

            // Null and empty text both fail; base checks have already run.
            if (String.IsNullOrEmpty(Text))
            {
                SignatureErrors.ThrowFormatted("Text property is required", new object[0]);
            }

            // A null EncodeType skips this check; only a type that maps to DecodeType.None is
            // rejected.
            if (EncodeType != null && EncodeType.GetDecodeType() == Aspose.BarCode.BarCodeRecognition.DecodeType.None)
            {
                SignatureErrors.ThrowFormatted("Invalid EncodeType value = {0}. EncodeType property should has value different from DecodeType.None", new object[] { EncodeType });
            }
        }

        /// <summary>
        /// When VerifyAllPages is off and nothing else selects pages, all pages are verified.
        /// </summary>
        internal override List<int> GetPageNumbers(int pageNumber)
        {
            bool verifyAllPages = VerifyAllPages;
            if (!verifyAllPages && !HasPageSelection())
            {
                if (!DocumentPageNumber.HasValue)
                    verifyAllPages = true;
            }

            return PageNumberResolver.ResolvePages(verifyAllPages, PagesSetup, DocumentPageNumber, pageNumber);
        }
    }
}
