using Aspose.BarCode.Generation;

using GalnoRas.Signature.Options;
using GalnoRas.Signature.Handler;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    ///  Represents base barcode signature
    /// </summary>
    public abstract class BarcodeSignature : BaseSignature
    {
        #region FIELDS
        private BarcodeType encodeType;
        private string text;
        private string decodeText;
        #endregion

        #region PROTECTED CTORS

        /// <summary>
        /// Initializes a new instance of the BarcodeSignature class
        /// </summary>
        protected BarcodeSignature()
        {
            // Defaults to Code128 with empty text.
            EncodeType = BarcodeTypes.Code128;
            Text = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the BarcodeSignature class
        /// </summary>
        protected BarcodeSignature(BarcodeType encodeType, string text)
        {
            EncodeType = encodeType;
            Text = text;
        }
        #endregion

        #region INTERNAL CTORS
        /// <summary>
        /// Initializes a new instance of the BarcodeSignature class
        /// </summary>
        internal BarcodeSignature(
            Aspose.BarCode.BarCodeRecognition.BarCodeReader reader,
            SearchOptions options)
        {
            // The text read from the barcode is kept unchanged. Text starts equal to it and may be
            // replaced by a decoded value below.
            SetRawText(reader.GetCodeText());

            Text = GetRawText();
            EncodeType = BarcodeHelper.GetBarcodeType(reader);

            // Only QR search options with DataEncryption set replace Text with the decoded value.
            // For all other options, Text stays equal to the text read.
            SearchQRCodeOptions searchQRCodeOptions = options as SearchQRCodeOptions;
            if (searchQRCodeOptions != null && searchQRCodeOptions.DataEncryption != null)
                Text = searchQRCodeOptions.DataEncryption.Decode(Text);
        }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets an encode type of signature
        /// </summary>
        public BarcodeType EncodeType
        {
            get { return encodeType; }
            set { encodeType = value; }
        }

        /// <summary>
        /// Gets or sets a text of signature
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Returns the text as read from the barcode, before any Decode call.
        /// </summary>
        internal string GetRawText()
        {
            return decodeText;
        }

        internal void SetRawText(string value)
        {
            decodeText = value;
        }
        #endregion
    }
}
