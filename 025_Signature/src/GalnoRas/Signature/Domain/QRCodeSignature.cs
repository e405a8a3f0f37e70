using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Abstract class for QRCode signature
    /// </summary>
    public abstract class QRCodeSignature : BaseSignature
    {
        #region Members

        private QRCodeType _encodeType;
        private string _text;
        /// <summary>
        /// Holds the code text exactly as read, before decoding. Text may hold the decoded form,
        /// but GetData always starts from this value.
        /// </summary>
        private string rawText;
        private IDataEncryption _dataEncryption;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes QRCodeSignature object.
        /// </summary>
        protected QRCodeSignature()
        {
            // Defaults are the QR type and an empty string, so Text is never null after this
            // constructor.
            this.EncodeType = QRCodeTypes.QR;
            this.Text = string.Empty;
        }

        /// <summary>
        /// Initializes QRCodeSignature object with specified type and text.
        /// </summary>
        /// <param name="encodeType">QRCode type. <see cref="T:GalnoRas.Signature.Domain.QRCodeType" /> </param>
        /// <param name="text">QRCode text.</param>
        protected QRCodeSignature(QRCodeType encodeType, string text)
        {
            this.EncodeType = encodeType;
            this.Text = text;
        }

        internal QRCodeSignature(Aspose.BarCode.BarCodeRecognition.BarCodeReader detectionResult, SearchOptions options)
        {
            // The raw text is kept apart from Text so that GetData can decode it again, with the
            // stored encryption or another one.
            this.rawText = detectionResult.GetCodeText();
            this.Text = this.rawText;

            this.EncodeType = BarcodeHelper.GetQRCodeType(detectionResult);


            // Decoding happens only when the options are SearchQRCodeOptions with an encryption
            // set. Otherwise Text equals the raw text.
            if (options is SearchQRCodeOptions && (options as SearchQRCodeOptions).DataEncryption != null)
            {
                // The encryption is stored before Decode runs, so GetData<T>() can reuse it. If
                // Decode throws, construction fails.
                this._dataEncryption = (options as SearchQRCodeOptions).DataEncryption;
                this.Text = (options as SearchQRCodeOptions).DataEncryption.Decode(this.Text);
            }
        }


        #endregion
        #region Public Properties

        /// <summary>
        /// Encode type. Encodes into barcode image encode type. See <see cref="T:GalnoRas.Signature.Domain.QRCodeType" /> for details.
        /// </summary>
        /// <value>
        /// The type of the encode.
        /// </value>
        public QRCodeType EncodeType
        {
            get { return _encodeType; }
            set { _encodeType = value; }
        }

        /// <summary>
        /// Gets or sets the text for barcode image.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Gets the data object from  Data field.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetData<T>() where T : class
        {
            // Uses the encryption captured during the search, which stays null when none was set.
            return DataDecoder.Deserialize<T>(this.rawText, this._dataEncryption);
        }

        /// <summary>
        /// Gets the data object from Data field with decrypt.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dataEncryption">Data encryption/ decryption.</param>
        /// <returns></returns>
        public T GetData<T>(IDataEncryption dataEncryption) where T : class
        {
            // Ignores the stored encryption and uses only the one passed in.
            return DataDecoder.Deserialize<T>(this.rawText, dataEncryption);
        }

        internal string GetCodeText()
        {
            return this.rawText;
        }

        internal void SetCodeText(string value)
        {
            // Changes only the raw text. Text keeps its earlier value.
            this.rawText = value;
        }

        internal IDataEncryption GetDataEncryption()
        {
            return this._dataEncryption;
        }

        internal void SetDataEncryption(IDataEncryption value)
        {
            this._dataEncryption = value;
        }

        #endregion
    }
}
