using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides options to work with pdf documents.
    /// </summary>
    public class PDFVerifyQRCodeOptions : VerifyQRCodeOptions
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PDFVerifyQRCodeOptions"/> class.
        /// </summary>
        public PDFVerifyQRCodeOptions()
        {
            // Text starts as an empty string rather than null. The base default constructor runs
            // first.
            Text = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PDFVerifyQRCodeOptions"/> class.
        /// </summary>
        /// <param name="text">Detail text.</param>
        public PDFVerifyQRCodeOptions(string text)
        {
            // The text is stored exactly as given, including null.
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PDFVerifyQRCodeOptions"/> class.
        /// </summary>
        /// <param name="text">Detail text.</param>
        /// <param name="encodeType">Encoding type for barcode details.</param>
        public PDFVerifyQRCodeOptions(string text, QRCodeType encodeType)
        {
            Text = text;
            // EncodeType is assigned after the base default constructor, so it overrides the base
            // default.
            EncodeType = encodeType;
        }

        #endregion
    }
}
